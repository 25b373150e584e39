using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.IO;
using GameStateManagement;
using System.Xml.Serialization;
using Balls.GameStateManagement.Screens;
using Balls.GameStateManagement;
using System.Globalization;

namespace Balls
{
    /// <summary>
    /// Game entry point: sets culture, display mode and saved settings, then queues the first
    /// screen before the game loop starts.
    /// </summary>
    public class GameAndroid : Game
    {
        GraphicsDeviceManager graphics;
        private static readonly string[] preloadAssets = new string[] { "UI\\gradient" };
        ScreenManager screenManager;

        public GameAndroid()
        {
            // Set before any screen is created so menu titles and labels read from IngameStrings
            // use the device culture.
            IngameStrings.Culture = CultureInfo.CurrentCulture;

            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);
            graphics.IsFullScreen = true;
            graphics.SupportedOrientations = DisplayOrientation.LandscapeRight |
                                             DisplayOrientation.LandscapeLeft;

            // Runs before any screen is added, so the first screen already sees the saved sound
            // and music flags in Constants.
            LoadConfig();

            // Create the screen manager component.
            screenManager = new ScreenManager(this);

            Components.Add(screenManager);
            
            // Test mode skips splash and menus and opens gameplay directly for PlayerIndex.One.
            if (Constants.TestMode == false)
            {
                if (Constants.ShowSplashScreen == true)
                    screenManager.AddScreen(new SplashScreen(), null);
                else
                    if (Constants.UseNewMainMenu == false)
                {
                    // The background is added first so it sits beneath the menu in the screen
                    // stack.
                    screenManager.AddScreen(new BackgroundScreen(), null);
                    screenManager.AddScreen(new MainMenuScreen(), null);
                }
                else
                {
                    screenManager.AddScreen(new BackgroundScreen(), null);
                    screenManager.AddScreen(new ImageMainMenuScreen(), null);
                }
            }
            else
                screenManager.AddScreen(new GameplayScreen(), PlayerIndex.One);


        }

        /// <summary>
        /// Copies PlaySounds and PlayMusic from Config.xml into Constants; when the file is absent,
        /// Constants keep their defaults.
        /// </summary>
        private void LoadConfig()
        {
            FileInfo fn = new FileInfo(Constants.ProgramUserData + "\\Config.xml");

            if (fn.Exists)
            {
                using (FileStream file = new FileStream(Constants.ProgramUserData + "\\Config.xml", FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(GameStateManagement.Screens.ConfigData));
                    // A malformed or incompatible file makes Deserialize throw, and nothing here
                    // catches it, so construction fails.
                    GameStateManagement.Screens.ConfigData conf = (GameStateManagement.Screens.ConfigData)serializer.Deserialize(file);

                    Constants.PlaySounds = conf.PlaySounds;
                    Constants.PlayMusic = conf.PlayMusic;
                }
            }
            else
            {
                // This object is neither written to disk nor kept, so the file still does not
                // exist on the next start.
                GameStateManagement.Screens.ConfigData conf = new GameStateManagement.Screens.ConfigData();

                conf.PlayMusic = Constants.PlayMusic;
                conf.PlaySounds = Constants.PlaySounds;
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Loading here caches each asset in the shared ContentManager, so later loads of the
            // same name return it without reading it again.
            foreach (string asset in preloadAssets)
            {
                Content.Load<object>(asset);
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Cleared every frame before components draw, so areas no screen covers stay black.
            graphics.GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }


    }
}
