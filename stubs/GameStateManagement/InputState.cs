// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// The input of one frame (keyboard, game pads, touch and gestures), read once by the ScreenManager,
// and the actions and event arguments the screens build on it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    /// <summary>
    /// The current and the last frame's input. The arrays are indexed by (int)PlayerIndex; every
    /// player sees the one keyboard.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        public readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        /// <summary>
        /// True for a game pad that has been connected at some time, so that its loss can be seen.
        /// </summary>
        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        /// <summary>
        /// The touches of this frame (TouchPanel.GetState).
        /// </summary>
        public TouchCollection TouchState;

        /// <summary>
        /// The gestures TouchPanel reported since the last frame.
        /// </summary>
        public readonly List<GestureSample> Gestures = new List<GestureSample>();

        public void Update()
        {
            KeyboardState keyboard = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = keyboard;
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }

            TouchState = TouchPanel.GetState();

            Gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
                Gestures.Add(TouchPanel.ReadGesture());
        }
    }

    /// <summary>
    /// A set of buttons and keys; the action happens when any of them is down (or, with
    /// newPressOnly, went down in this frame).
    /// </summary>
    public class InputAction
    {
        private readonly Buttons[] buttons;
        private readonly Keys[] keys;
        private readonly bool newPressOnly;

        public InputAction(Buttons[] buttons, Keys[] keys, bool newPressOnly)
        {
            this.buttons = buttons ?? new Buttons[0];
            this.keys = keys ?? new Keys[0];
            this.newPressOnly = newPressOnly;
        }

        /// <summary>
        /// Tests the controlling player, or every player if it is null; player tells who did it.
        /// </summary>
        public bool Evaluate(InputState state, PlayerIndex? controllingPlayer, out PlayerIndex player)
        {
            int first = controllingPlayer.HasValue ? (int)controllingPlayer.Value : 0;
            int last = controllingPlayer.HasValue ? first : InputState.MaxInputs - 1;

            for (int i = first; i <= last; i++)
            {
                if (IsPressed(state, i))
                {
                    player = (PlayerIndex)i;
                    return true;
                }
            }

            player = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        private bool IsPressed(InputState state, int i)
        {
            foreach (Buttons button in buttons)
            {
                if (state.CurrentGamePadStates[i].IsButtonDown(button) &&
                    (!newPressOnly || state.LastGamePadStates[i].IsButtonUp(button)))
                    return true;
            }

            foreach (Keys key in keys)
            {
                if (state.CurrentKeyboardStates[i].IsKeyDown(key) &&
                    (!newPressOnly || state.LastKeyboardStates[i].IsKeyUp(key)))
                    return true;
            }

            return false;
        }
    }

    public class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }
}
