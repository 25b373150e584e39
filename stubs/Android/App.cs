// Stand-in for the Android host (Android.App and the Android namespaces the game names): there is
// no Android here, so the game runs as a desktop program and this is the part of Android it calls.
using System;
using System.Reflection;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Microsoft.Xna.Framework;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity
    {
        private readonly AssetManager assets = new AssetManager();

        public AssetManager Assets
        {
            get { return assets; }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Shows the game's window; the device's touch screen comes with it.
        /// </summary>
        public void SetContentView(GameWindow view)
        {
            Game game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            game.Components.Add(new TouchScreen(game));
        }

        /// <summary>
        /// Android's part of the start: creates the main launcher activity and runs its OnCreate.
        /// </summary>
        public static void Main()
        {
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                ActivityAttribute attribute = type.GetCustomAttribute<ActivityAttribute>();

                if (attribute != null && attribute.MainLauncher)
                {
                    Activity activity = (Activity)Activator.CreateInstance(type);
                    activity.OnCreate(null);
                    return;
                }
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple, SingleTop, SingleTask, SingleInstance
    }

    public enum ScreenOrientation
    {
        Unspecified, Landscape, Portrait, SensorLandscape, SensorPortrait
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        /// <summary>
        /// The names of the files and folders directly under path in the program's folder, sorted.
        /// </summary>
        public string[] List(string path)
        {
            string[] entries = System.IO.Directory.GetFileSystemEntries(System.IO.Path.Combine(AppContext.BaseDirectory, path));

            for (int i = 0; i < entries.Length; i++)
                entries[i] = System.IO.Path.GetFileName(entries[i]);

            Array.Sort(entries, StringComparer.Ordinal);
            return entries;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Android renumbers the ids of library resources here; the program's own ids stay as built.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Media { }
namespace Android.Util { }
namespace Android.Views { }
namespace Android.Widget { }
namespace Android.Preferences { }
