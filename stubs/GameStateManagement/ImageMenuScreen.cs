// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// A menu of a title picture and image buttons in a centred column. A tap on a button raises its
// Selected event; Back or Escape cancels the menu.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using GameStateManagement.ImageMenu;

namespace GameStateManagement
{
    public abstract class ImageMenuScreen : MenuScreen
    {
        /// <summary>
        /// Unscaled space between the title and the buttons and between the buttons.
        /// </summary>
        private const float Gap = 10f;

        private readonly List<ImageButton> menuEntries = new List<ImageButton>();

        private Rectangle titleBounds;
        private TouchCollection touches;

        /// <summary>
        /// Drawn above the buttons at TitleTextureSize; none if null.
        /// </summary>
        protected Texture2D TitleTexture { get; set; }

        protected Vector2 TitleTextureSize { get; set; }

        /// <summary>
        /// The buttons, drawn top to bottom in this order.
        /// </summary>
        protected IList<ImageButton> MenuEntries
        {
            get { return menuEntries; }
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            touches = input.TouchState;

            if (HandleCancel(input))
                return;

            Layout();

            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType != GestureType.Tap)
                    continue;

                foreach (ImageButton button in menuEntries)
                {
                    // One selection per frame: its handler may change the screens.
                    if (button.IsSelectable && button.Bounds.Contains(gesture.Position))
                    {
                        button.OnSelected(ControllingPlayer ?? PlayerIndex.One);
                        return;
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Layout();

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Color color = Color.White * TransitionAlpha;

            spriteBatch.Begin();

            if (TitleTexture != null)
                spriteBatch.Draw(TitleTexture, titleBounds, color);

            foreach (ImageButton button in menuEntries)
            {
                Rectangle source = button.ImageSource;

                if (IsActive && IsPressed(button) && !button.PressedImageSource.IsEmpty)
                    source = button.PressedImageSource;

                spriteBatch.Draw(button.ImageTexture, button.Bounds, source, color);
            }

            spriteBatch.End();
        }

        private bool IsPressed(ImageButton button)
        {
            foreach (TouchLocation touch in touches)
            {
                if ((touch.State == TouchLocationState.Pressed || touch.State == TouchLocationState.Moved) &&
                    button.Bounds.Contains(touch.Position))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Places the title and the buttons in a column centred in the viewport, all scaled down
        /// together if they do not fit.
        /// </summary>
        private void Layout()
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 titleSize = TitleTexture != null ? TitleTextureSize : Vector2.Zero;
            float width = titleSize.X;
            float height = titleSize.Y;

            foreach (ImageButton button in menuEntries)
            {
                width = Math.Max(width, button.Size.X);
                height += Gap + button.Size.Y;
            }

            float scale = 1f;
            if (width > 0 && height > 0)
                scale = Math.Min(1f, Math.Min(viewport.Width * 0.95f / width, viewport.Height * 0.95f / height));

            float y = (viewport.Height - height * scale) / 2;

            titleBounds = CenteredRectangle(viewport, y, titleSize * scale);
            y += titleSize.Y * scale;

            foreach (ImageButton button in menuEntries)
            {
                y += Gap * scale;
                button.Bounds = CenteredRectangle(viewport, y, button.Size * scale);
                y += button.Size.Y * scale;
            }
        }

        private static Rectangle CenteredRectangle(Viewport viewport, float top, Vector2 size)
        {
            return new Rectangle((int)((viewport.Width - size.X) / 2), (int)top, (int)size.X, (int)size.Y);
        }
    }
}
