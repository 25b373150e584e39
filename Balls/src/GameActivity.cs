/*
 * Android entry activity that hands its context and asset manager to the game code, then hosts the
 * game's window and starts it.
 */
using Android.Media;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;

namespace Balls
{
    /// <summary>
    /// Listing Orientation, Keyboard and KeyboardHidden in ConfigurationChanges makes Android
    /// notify the activity instead of recreating it on those changes, so OnCreate and the game it
    /// starts do not run again; SingleInstance keeps a single instance in its own task.
    /// </summary>
    [Activity(
        Label = "Balls",
        MainLauncher = true,
        Icon = "@drawable/icon",
        AlwaysRetainTaskState = true,
        LaunchMode = Android.Content.PM.LaunchMode.SingleInstance,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation
    )]
    public class GameActivity : AndroidGameActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Both statics are assigned before the game object is constructed.
            Game.Activity = this;
            Constants.Assets = Assets;
            var game = new GameAndroid();
            // The game's window view becomes the activity content before Run starts the game loop.
            SetContentView(game.Window);
            game.Run();
        }
    }
}
