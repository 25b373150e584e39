// Stand-in for MonoGame's Android host (AndroidGameActivity, Game.Activity) and the device's touch
// screen: the game reads only TouchPanel, so the left mouse button is the finger.
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
    }

    public static class AndroidGame
    {
        private static AndroidGameActivity activity;

        extension(Game)
        {
            public static AndroidGameActivity Activity
            {
                get { return activity; }
                set { activity = value; }
            }
        }
    }

    /// <summary>
    /// Each frame the left mouse button becomes touch 0: Pressed, Moved and Released at the mouse
    /// position, so that TouchPanel makes taps and drags of it as on a phone.
    /// </summary>
    class TouchScreen : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.Static | BindingFlags.NonPublic, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        private bool touching;

        public TouchScreen(Game game) : base(game)
        {
            UpdateOrder = -1;
        }

        public override void Initialize()
        {
            TouchPanel.EnableMouseTouchPoint = true;
            TouchPanel.EnableMouseGestures = true;
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.LeftButton == ButtonState.Pressed;

            if (!pressed && !touching)
                return;

            TouchLocationState state = !pressed ? TouchLocationState.Released
                : touching ? TouchLocationState.Moved : TouchLocationState.Pressed;
            touching = pressed;
            addEvent.Invoke(null, new object[] { 0, state, new Vector2(mouse.X, mouse.Y), true });
        }
    }
}
