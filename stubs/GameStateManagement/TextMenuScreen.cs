// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// A menu of a title and text entries in a centred column. A tap on a selectable Label raises its
// Selected event; Back or Escape cancels the menu.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using GameStateManagement.TextMenu;

namespace GameStateManagement
{
    public abstract class TextMenuScreen : MenuScreen
    {
        private readonly string titleText;
        private readonly List<MenuEntry> menuEntries = new List<MenuEntry>();

        private readonly InputAction menuUp = new InputAction(new[] { Buttons.DPadUp }, new[] { Keys.Up }, true);
        private readonly InputAction menuDown = new InputAction(new[] { Buttons.DPadDown }, new[] { Keys.Down }, true);
        private readonly InputAction menuSelect = new InputAction(new[] { Buttons.A }, new[] { Keys.Enter }, true);

        /// <summary>
        /// The entry chosen with the keys, or -1.
        /// </summary>
        private int highlightedEntry = -1;

        /// <summary>
        /// The entry whose Selected event was raised last, or -1.
        /// </summary>
        private int selectedEntry = -1;

        private Vector2 titlePosition;
        private float layoutScale = 1f;

        protected TextMenuScreen(string menuTitle)
        {
            titleText = menuTitle ?? string.Empty;
        }

        /// <summary>
        /// The entries, drawn top to bottom in this order.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        protected string TitleText
        {
            get { return titleText; }
        }

        /// <summary>
        /// The size of the title relative to the entries.
        /// </summary>
        protected float TitleScale
        {
            get { return 1.25f; }
        }

        /// <summary>
        /// The index in MenuEntries (counting every entry) of the entry whose Selected event is
        /// being raised.
        /// </summary>
        protected int GetSelectedEntry()
        {
            return selectedEntry;
        }

        /// <summary>
        /// Lets the keys start on the first selectable entry.
        /// </summary>
        protected void SelectFirstSelectableEntry()
        {
            highlightedEntry = NextSelectableEntry(-1, 1);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;

            if (menuUp.Evaluate(input, ControllingPlayer, out playerIndex))
                highlightedEntry = NextSelectableEntry(highlightedEntry, -1);

            if (menuDown.Evaluate(input, ControllingPlayer, out playerIndex))
                highlightedEntry = NextSelectableEntry(highlightedEntry, 1);

            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex) && IsSelectable(highlightedEntry))
            {
                Select(highlightedEntry, playerIndex);
                return;
            }

            if (HandleCancel(input))
                return;

            Layout();

            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType != GestureType.Tap)
                    continue;

                for (int i = 0; i < menuEntries.Count; i++)
                {
                    // One selection per frame: its handler may change the menu or the screens.
                    if (IsSelectable(i) && menuEntries[i].Bounds.Contains(gesture.Position))
                    {
                        Select(i, ControllingPlayer ?? PlayerIndex.One);
                        return;
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Layout();

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            float alpha = TransitionAlpha;

            spriteBatch.Begin();

            spriteBatch.DrawString(font, titleText, titlePosition, Color.White * alpha, 0f, Vector2.Zero,
                                   TitleScale * layoutScale, SpriteEffects.None, 0f);

            for (int i = 0; i < menuEntries.Count; i++)
                menuEntries[i].Draw(spriteBatch, font, layoutScale, alpha, i == highlightedEntry && IsSelectable(i));

            spriteBatch.End();
        }

        /// <summary>
        /// Places the title and the entries in a column centred in the viewport, all scaled down
        /// together if they do not fit.
        /// </summary>
        private void Layout()
        {
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 titleSize = font.MeasureString(titleText) * TitleScale;
            float titleGap = font.LineSpacing / 2f;

            Vector2[] sizes = new Vector2[menuEntries.Count];
            float width = titleSize.X;
            float height = titleSize.Y + titleGap;

            for (int i = 0; i < menuEntries.Count; i++)
            {
                sizes[i] = menuEntries[i].Measure(font);
                width = Math.Max(width, sizes[i].X);
                height += sizes[i].Y;
            }

            layoutScale = Math.Min(1f, Math.Min(viewport.Width * 0.95f / width, viewport.Height * 0.95f / height));

            float columnWidth = width * layoutScale;
            float left = (viewport.Width - columnWidth) / 2;
            float y = (viewport.Height - height * layoutScale) / 2;

            titlePosition = new Vector2((viewport.Width - titleSize.X * layoutScale) / 2, y);
            y += (titleSize.Y + titleGap) * layoutScale;

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Rounded edge by edge, so that no pixel row lies between two entries.
                float bottom = y + sizes[i].Y * layoutScale;
                menuEntries[i].Bounds = new Rectangle((int)left, (int)y, (int)columnWidth, (int)bottom - (int)y);
                y = bottom;
            }
        }

        private bool IsSelectable(int index)
        {
            if (index < 0 || index >= menuEntries.Count)
                return false;

            Label label = menuEntries[index] as Label;
            return label != null && label.IsSelectable;
        }

        /// <summary>
        /// The next selectable entry from index in the direction (1 down, -1 up), wrapping around;
        /// -1 if there is none.
        /// </summary>
        private int NextSelectableEntry(int index, int direction)
        {
            int count = menuEntries.Count;

            if (index < 0)
                index = direction > 0 ? -1 : count;

            for (int step = 1; step <= count; step++)
            {
                int i = ((index + direction * step) % count + count) % count;

                if (IsSelectable(i))
                    return i;
            }

            return -1;
        }

        private void Select(int index, PlayerIndex playerIndex)
        {
            selectedEntry = index;
            ((Label)menuEntries[index]).OnSelected(playerIndex);
        }
    }
}
