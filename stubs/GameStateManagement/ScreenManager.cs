// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// The ScreenManager holds the stack of screens (the last one added is on top), updates them, gives
// the input to the top screen that has the focus and draws them bottom first.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    public class ScreenManager : DrawableGameComponent
    {
        private readonly List<GameScreen> screens = new List<GameScreen>();
        private readonly InputState input = new InputState();
        private bool contentLoaded;
        private Texture2D blankTexture;

        public ScreenManager(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// A SpriteBatch the screens share; each screen calls Begin and End itself.
        /// </summary>
        public SpriteBatch SpriteBatch { get; private set; }

        /// <summary>
        /// The font of menus, message boxes and the loading text: the game's UI\gamefont.
        /// </summary>
        public SpriteFont Font { get; private set; }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("UI\\gamefont");
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new[] { Color.White });
            contentLoaded = true;

            // Screens added in the Game constructor are activated now that the device exists.
            foreach (GameScreen screen in screens.ToArray())
                Activate(screen);
        }

        /// <summary>
        /// Puts the screen on top. Its ActivateScreenLoadContent runs at once, or in LoadContent if
        /// the graphics device does not exist yet.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ScreenManager = this;
            screen.ControllingPlayer = controllingPlayer;
            screens.Add(screen);

            if (contentLoaded)
                Activate(screen);
        }

        /// <summary>
        /// Takes the screen off the stack at once and runs its UnloadScreenContent. The screen keeps
        /// its ScreenManager, so it may still add screens afterwards.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (!screens.Remove(screen))
                return;

            if (screen.IsContentActivated)
                screen.UnloadScreenContent();
        }

        /// <summary>
        /// A copy of the stack, bottom first.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Draws black over the whole viewport with the given opacity (0 to 1).
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            SpriteBatch.Begin();
            SpriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * alpha);
            SpriteBatch.End();
        }

        /// <summary>
        /// Updates every screen, top first. A screen that is coming on or on takes the focus from the
        /// screens beneath it and, unless it is a popup, covers them. Only the top screen with the
        /// focus gets HandleInput. Screens added during this update are first updated in the next.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (screens.Count > 0 && TouchPanel.EnabledGestures != screens[screens.Count - 1].EnabledGestures)
                TouchPanel.EnabledGestures = screens[screens.Count - 1].EnabledGestures;

            input.Update();

            GameScreen[] screensToUpdate = screens.ToArray();
            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            for (int i = screensToUpdate.Length - 1; i >= 0; i--)
            {
                GameScreen screen = screensToUpdate[i];

                // A screen removed by another one during this update is left out.
                if (!screens.Contains(screen))
                    continue;

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        otherScreenHasFocus = true;

                        if (screens.Contains(screen))
                            screen.HandleInput(gameTime, input);
                    }

                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        /// <summary>
        /// Draws the screens that are not hidden, bottom first.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        private void Activate(GameScreen screen)
        {
            // Once per screen instance: a second activation would add a menu's entries again.
            if (screen.IsContentActivated)
                return;

            screen.IsContentActivated = true;
            screen.ActivateScreenLoadContent(false);
        }
    }
}
