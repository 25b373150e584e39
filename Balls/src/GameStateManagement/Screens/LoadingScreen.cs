/*
 * Swaps one set of screens for another. Load tells every current screen to exit and pushes a
 * loading screen. Draw sets a flag once the loading screen is active and is the only screen left.
 * On the next Update the loading screen removes itself, adds the queued screens and resets the
 * game's elapsed time. Because the flag is set in Draw, the swap happens only after the loading
 * screen has been drawn at least once, so a slow load shows its message before work starts.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;
#endregion

namespace Balls.GameStateManagement.Screens
{
    class LoadingScreen : GameScreen
    {
        bool loadingIsSlow;
        bool otherScreensAreGone;

        /// <summary>
        /// The screens added once the others are gone; null entries are skipped.
        /// </summary>
        GameScreen[] screensToLoad;

        /// <summary>
        /// Private, so instances come only from Load.
        /// </summary>
        LoadingScreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // The half-second fade-in drives TransitionAlpha, which fades in the loading message.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager, loadingIsSlow, screensToLoad);

            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            
            if (otherScreensAreGone)
            {
                // The loading screen removes itself first, so the queued screens replace it.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        // Each queued screen gets the player that controlled the loading screen.
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                // Once the load has finished, we use ResetElapsedTime to tell the game's
                // timing mechanism that we have just finished a very long frame, and that
                // it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The flag is set in Draw rather than Update, so Update acts on it only after a frame
            // has been drawn. A length of 1 means only this screen remains.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                otherScreensAreGone = true;
            }

            // A fast load draws nothing and only waits for the other screens to leave.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                
                SpriteFont font = ScreenManager.Font;
                string message  = IngameStrings.Loading;

                // Center the text in the viewport.
                Viewport viewport   = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize= new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize    = font.MeasureString(message);
                // With an 800×480 viewport and a 200×40 message, the text starts at (300, 220).
                Vector2 position    = (viewportSize - textSize) / 2;
                // Scaling by TransitionAlpha fades the text with the screen's transition.
                Color color         = Color.White * TransitionAlpha;

                spriteBatch.Begin();
                spriteBatch.DrawString(font, message, position, color);
                spriteBatch.End();
            }
        }
    }
}
