// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// A screen is one layer of the game (background, menu, gameplay, message box) that the
// ScreenManager updates, gives input to and draws.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    public abstract class GameScreen
    {
        private bool isExiting;
        private bool otherScreenHasFocus;

        protected GameScreen()
        {
            // A new screen starts fully off and comes on during its first updates.
            TransitionPosition = 1;
            ScreenState = ScreenState.TransitionOn;
        }

        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// Set by the ScreenManager once it has run ActivateScreenLoadContent.
        /// </summary>
        internal bool IsContentActivated { get; set; }

        /// <summary>
        /// The player whose input this screen reads; null means any player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        public ScreenState ScreenState { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; }

        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>
        /// 0 when the screen is fully on, 1 when it is fully off: it goes from 1 to 0 while the
        /// screen comes on and from 0 to 1 while it goes off.
        /// </summary>
        public float TransitionPosition { get; private set; }

        /// <summary>
        /// 1 when the screen is fully on, 0 when it is fully off.
        /// </summary>
        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        /// <summary>
        /// A popup leaves the screens beneath it uncovered, so they stay drawn.
        /// </summary>
        public bool IsPopup { get; protected set; }

        /// <summary>
        /// The gestures TouchPanel reports while this screen is on top.
        /// </summary>
        public GestureType EnabledGestures { get; protected set; }

        /// <summary>
        /// True while the screen is coming on or on, and no screen above it has the focus.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// Called once per screen instance, after the graphics device exists.
        /// </summary>
        public virtual void ActivateScreenLoadContent(bool instancePreserve)
        {
        }

        /// <summary>
        /// Called when the screen is removed from the ScreenManager.
        /// </summary>
        public virtual void UnloadScreenContent()
        {
        }

        /// <summary>
        /// Moves the transition. A screen that exits goes off and is removed in the update in which
        /// TransitionPosition reaches 1; that update still ends with ScreenState TransitionOff and
        /// TransitionPosition 1, so the caller of base.Update sees the end of the exit once.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting || coveredByOtherScreen)
            {
                TransitionPosition = Math.Min(1f, TransitionPosition + TransitionStep(gameTime, TransitionOffTime));

                if (TransitionPosition < 1f || isExiting)
                    ScreenState = ScreenState.TransitionOff;
                else
                    ScreenState = ScreenState.Hidden;

                if (isExiting && TransitionPosition == 1f)
                    ScreenManager.RemoveScreen(this);
            }
            else
            {
                TransitionPosition = Math.Max(0f, TransitionPosition - TransitionStep(gameTime, TransitionOnTime));

                ScreenState = TransitionPosition > 0f ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        public virtual void HandleInput(GameTime gameTime, InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Lets the screen go off and then removes it; without a TransitionOffTime it is removed at once.
        /// </summary>
        public void ExitScreen()
        {
            isExiting = true;

            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
        }

        private static float TransitionStep(GameTime gameTime, TimeSpan time)
        {
            if (time <= TimeSpan.Zero)
                return 1f;

            return (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
        }
    }
}
