// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// What the text and the image menus share: they come on and go off in half a second, react to
// taps, and Back or Escape cancels them.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    public abstract class MenuScreen : GameScreen
    {
        private readonly InputAction menuCancel = new InputAction(new[] { Buttons.Back }, new[] { Keys.Escape }, true);

        protected MenuScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            EnabledGestures = GestureType.Tap;
        }

        /// <summary>
        /// Back, Escape or an entry hooked to OnCancel(object, PlayerIndexEventArgs): exits the screen.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Calls OnCancel on Back or Escape; true if it did.
        /// </summary>
        protected bool HandleCancel(InputState input)
        {
            PlayerIndex playerIndex;

            if (!menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
                return false;

            OnCancel(playerIndex);
            return true;
        }
    }
}
