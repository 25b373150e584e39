/*
 * Shows the developer logo centered on a white background, fades it in over half a second, then
 * keeps it for two and a half seconds of active time. When that time runs out the screen exits.
 * Once its short transition off completes, it adds the background screen and either the image main
 * menu or the text main menu, chosen by UseNewMainMenu.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using GameStateManagement;

namespace Balls.GameStateManagement.Screens
{
    class SplashScreen : GameScreen
    {
        const float timeToStayOnScreen = 2.5f; //in seconds

        ContentManager content;
        Texture2D splashTexture;
        float timer = 0;

        public SplashScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.05);
        }

        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            splashTexture = content.Load<Texture2D>("UI\\DeveloperLogo");
        }

        public override void UnloadScreenContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The timer only runs while the screen is fully active, so the fade-in does not count
            // toward the 2.5 seconds.
            if (this.ScreenState == ScreenState.Active)
            {
                timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (timer >= timeToStayOnScreen)
                {
                    this.ExitScreen();
                }
            }
            else if (this.ScreenState == ScreenState.TransitionOff && TransitionPosition == 1.0f)
            {
                // This branch is reached when the transition off has fully finished, so the menus
                // appear only after the logo is gone.
                if (Constants.UseNewMainMenu == false)
                {
                    ScreenManager.AddScreen(new BackgroundScreen(), null);
                    ScreenManager.AddScreen(new MainMenuScreen(), null);
                }
                else
                {
                    ScreenManager.AddScreen(new BackgroundScreen(), null);
                    ScreenManager.AddScreen(new ImageMainMenuScreen(), null);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
			Rectangle screenRect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            Vector2 screenCenter = new Vector2(screenRect.Center.X, screenRect.Center.Y);


            spriteBatch.Begin();
            this.ScreenManager.Game.GraphicsDevice.Clear(Color.White);
            float scale;
            // The logo is only scaled down, never up: a 640 pixel wide logo on a 320 pixel wide
            // viewport gets scale 0.5, while a narrower logo keeps scale 1.
            if (screenRect.Width < splashTexture.Width)
                scale = (float)screenRect.Width / (float)splashTexture.Width;
            else scale = 1;
            // The origin is the texture center, so the logo lands on the screen center.
            // TransitionAlpha tints all three channels, which darkens the logo toward black while
            // it transitions.
            spriteBatch.Draw(splashTexture, screenCenter, null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha), 0.0f, new Vector2(splashTexture.Width / 2, splashTexture.Height / 2), scale, SpriteEffects.None, 0);
            spriteBatch.End();
        }
    }
}
