// Test helper: starts the program as it starts for a user (the Android stand-in's Main creates
// GameActivity, whose OnCreate runs GameAndroid) on a thread of its own, and runs test code on the
// game's thread between two frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Balls;
using Balls.GameStateManagement.Screens;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Balls.Tests
{
    public sealed class GameHost : IDisposable
    {
        private static readonly MethodInfo onGameThread = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("OnUIThread",
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, new[] { typeof(Action) });
        private static readonly MethodInfo addTouchEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.Static | BindingFlags.NonPublic, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        private readonly Thread thread;
        private Exception crash;

        public GameHost()
        {
            // ProgramUserData, the parent of the config folder, is UserData/user, so the game's
            // files, named like "user\\Config.xml", land in UserData.
            UserData = Directory.CreateTempSubdirectory("balls").FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME",
                Directory.CreateDirectory(Path.Combine(UserData, "user", "config")).FullName);

            thread = new Thread(() =>
            {
                try { Android.App.Activity.Main(); }
                catch (Exception e) { crash = e; }
            });
            thread.Start();

            // Screens seen while the game starts, in order, until the main menu is up.
            PropertyInfo instance = typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic);
            DateTime end = DateTime.Now.AddSeconds(60);
            // Once the screen manager has its SpriteBatch, the game's thread runs the loop and
            // takes actions from other threads.
            while (Screens == null || Screens.SpriteBatch == null)
            {
                Assert.True(crash == null && DateTime.Now < end, "The game did not start: " + crash);
                Thread.Sleep(20);
                Game = instance.GetValue(null) as GameAndroid;
                try { Screens = Game?.Components?.OfType<ScreenManager>().SingleOrDefault(); }
                catch (InvalidOperationException) { } // the game's thread is adding components
            }
            WaitFor(() =>
            {
                string names = string.Join(" ", Screens.GetScreens().Select(s => s.GetType().Name));
                if (StartScreens.Count == 0 || StartScreens[StartScreens.Count - 1] != names)
                    StartScreens.Add(names);
                return Top is ImageMainMenuScreen && Top.ScreenState == ScreenState.Active;
            }, 30);
        }

        public GameAndroid Game { get; private set; }

        public ScreenManager Screens { get; private set; }

        public string UserData { get; private set; }

        public List<string> StartScreens { get; } = new List<string>();

        public GameScreen Top
        {
            get { return Screens.GetScreens().Last(); }
        }

        /// <summary>
        /// Runs f on the game's thread between two frames and returns its result.
        /// </summary>
        public T Run<T>(Func<T> f)
        {
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                onGameThread.Invoke(null, new object[] { (Action)(() =>
                {
                    try { result = f(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                }) });
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "The game stopped: " + crash);
            }
            if (error != null)
                throw new Exception("On the game's thread: " + error.Message, error);
            return result;
        }

        public void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        public void WaitFor(Func<bool> condition, double seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Run(condition))
            {
                Assert.True(DateTime.Now < end, "Timed out; screens: "
                    + string.Join(", ", Run(() => Screens.GetScreens().Select(s => s.GetType().Name))));
                Thread.Sleep(20);
            }
        }

        public void Frames(int count)
        {
            Thread.Sleep(count * 20);
            Run(() => 0);
        }

        /// <summary>
        /// Adds one event of finger id to TouchPanel; on the game's thread.
        /// </summary>
        public static void AddTouchEvent(int id, TouchLocationState state, Vector2 position)
        {
            addTouchEvent.Invoke(null, new object[] { id, state, position, false });
        }

        /// <summary>
        /// One event of finger id, then one frame.
        /// </summary>
        public void Touch(int id, TouchLocationState state, Vector2 position)
        {
            Run(() => AddTouchEvent(id, state, position));
            Run(() => 0);
        }

        /// <summary>
        /// A finger tap at the given point of the screen, held for one frame: a tap held past
        /// 1.024 s of game time, which a few slow frames can reach, gives no Tap gesture.
        /// </summary>
        public void Tap(Vector2 position)
        {
            Touch(0, TouchLocationState.Pressed, position);
            Touch(0, TouchLocationState.Released, position);
        }

        /// <summary>
        /// Leaves whatever is open for the background and main menu, as LoadingScreen does.
        /// </summary>
        public void ToMainMenu()
        {
            Run(() =>
            {
                foreach (GameScreen screen in Screens.GetScreens())
                    Screens.RemoveScreen(screen);
                Screens.AddScreen(new BackgroundScreen(), null);
                Screens.AddScreen(new ImageMainMenuScreen(), null);
            });
            WaitFor(() => Top is ImageMainMenuScreen && Top.ScreenState == ScreenState.Active);
        }

        public void Dispose()
        {
            if (thread.IsAlive)
            {
                Run(() => Game.Exit());
                thread.Join(TimeSpan.FromSeconds(10));
            }
            Directory.Delete(UserData, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameHost>
    {
    }
}
