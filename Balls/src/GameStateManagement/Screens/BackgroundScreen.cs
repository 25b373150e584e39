using System;


using GameStateManagement;
using Balls;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement.TextMenu;


namespace Balls.GameStateManagement.Screens
{
    /// <summary>
    /// The background screen sits behind all the other screens
    /// and draws the background image.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        ContentManager content;
        Texture2D backgroundTexture;

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            // A ContentManager is created only once, so activating the screen again reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            backgroundTexture = content.Load<Texture2D>("UI\\background");
        }

        /// <summary>
        /// Unloads content for the background screen from its own ContentManager.
        /// </summary>
        public override void UnloadScreenContent()
        {
            // Frees everything loaded through this screen's own ContentManager.
            content.Unload();
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the background screen. Unlike most screens,
        /// the background screen remains active even when it is covered by
        /// other screens, so that it can continue animating underneath them.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                               bool coveredByOtherScreen)
        {

            // coveredByOtherScreen is always passed as false so covering screens never hide or
            // transition this one off.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            // PointWrap sampling tiles the texture when the source rectangle goes beyond its
            // edges.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointWrap, null, null, null);

            // With scale 1 the divisions below leave the values unchanged; any other value changes
            // the source size and the drawn scale together.
            float scale = 1f;

            // The source rectangle is moved by minus Constants.Offset, so the background scrolls
            // with that offset and tiles because of the wrap sampler.
            spriteBatch.Draw(backgroundTexture, new Vector2(0, 0), new Rectangle((int)(-Constants.Offset.X / scale), (int)(-Constants.Offset.Y / scale),
                                    (int)(ScreenManager.GraphicsDevice.Viewport.Width / scale), (int)(ScreenManager.GraphicsDevice.Viewport.Height / scale)), Color.White, 0, new Vector2(0), scale, SpriteEffects.None, 0f);

            spriteBatch.End();
        }

        #endregion
    }
}
