// Tests of playing a level: GameplayScreen with its Level, GameLogic, toolbar, labels, camera, sounds
// and the progress and solution files it writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Balls.GameStateManagement.Screens;
using Balls.MapObjects;
using Balls.UI.Toolbar;
using Separator = Balls.UI.Toolbar.Separator;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using SpriteLibrary;
using Xunit;
using MenuEntry = GameStateManagement.TextMenu.MenuEntry;
using MenuLabel = GameStateManagement.TextMenu.Label;

namespace Balls.Tests
{
    /// <summary>
    /// Joins the collection whose fixture is GameHost, so every test in this class shares one
    /// running game, and xUnit runs the tests of one collection one after another rather than in
    /// parallel.
    /// </summary>
    [Collection("Game")]
    public class GameplayTests : IDisposable
    {
        /// <summary>
        /// Lets the reflection helpers below reach private, public, instance and static members of
        /// the game's classes alike.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly GameHost host;
        /// <summary>
        /// The GameplayScreen opened last by Open; Level, Index, Button, Label and the camera
        /// lookups read its private fields, so each needs Open to have run first.
        /// </summary>
        private GameplayScreen screen;

        public GameplayTests(GameHost host)
        {
            this.host = host;
            // xUnit builds a new instance for each test, and wins from earlier tests would
            // otherwise enable the solution button and change the counts asserted here.
            ForgetProgressAndSolutions();
        }

        public void Dispose()
        {
            // Releases fingers 1 and 2 in case a test stopped in the middle of a pinch or drag, so
            // no pressed touch carries into the next test.
            host.Touch(1, TouchLocationState.Released, Vector2.Zero);
            host.Touch(2, TouchLocationState.Released, Vector2.Zero);
            host.ToMainMenu();
            ForgetProgressAndSolutions();
        }

        // Job 7
        [Fact]
        public void TappingAWallPushesItsRowAndPairsOfOneColourVanishUntilTheLevelIsFinished()
        {
            Open("Tutorial.xml", 0);
            Accept();
            // BallCells lists cells row by row, so this is the starting board: balls at x 2 and 4
            // in row 1, x 1 and 3 in row 3.
            Assert.Equal("2,1 4,1 1,3 3,3", Run(BallCells));

            // Pushing row 3 by one cell moves both of its balls right, from 1,3 3,3 to 2,3 4,3, as
            // the next assertion checks.
            TapWall(0, 3);
            host.WaitFor(() => !Moving());
            Assert.Equal("2,1 4,1 2,3 4,3", Run(BallCells));
            Assert.Equal(1, Run(() => Level.Player.Moves));

            TapWall(0, 1);
            // The pair in row 1 vanishes after it stops moving, so the wait also checks that only
            // row 3's balls are left.
            host.WaitFor(() => !Moving() && BallCells() == "2,3 4,3");
            TapWall(0, 3);
            Assert.Equal(IngameStrings.FinishedLevel, Accept());
            // Index 1 shows that, once the box is dismissed, the screen has gone on to the next
            // level.
            Assert.Equal(1, Run(() => Index));
        }

        // Job 9
        [Fact]
        public void AFinishedLevelIsSavedAndLeadsToTheNextOneTheLastEndsWithItsOwnMessage()
        {
            Open("Tutorial.xml", 5);
            Assert.Equal(IngameStrings.Tutorial6, Accept());
            // Play takes x,y pairs, so this is three moves: 0,1 then 0,1 then 2,0.
            Play(0, 1, 0, 1, 2, 0);
            Assert.Equal(IngameStrings.FinishedLevel, Accept());
            Assert.Equal("6 Boom", Run(() => Index + " " + Level.Title));
            Assert.Equal(IngameStrings.Tutorial7, Accept());
            Play(0, 1, 0, 1, 0, 3, 0, 3);
            Assert.Equal(IngameStrings.TutorialEnd, Accept());
            // After the last tutorial level the index stays at 6, since there is no level to go on
            // to.
            Assert.Equal(6, Run(() => Index));

            PlayerProgressData progress = Run(() => ReadProgress("Tutorial.xml"));
            Assert.Equal("False False False False False True True", string.Join(" ", progress.LevelProgresses.Select(l => l.LevelFinished)));
            Assert.Equal("3 4", progress.LevelProgresses[5].CountMoves + " " + progress.LevelProgresses[6].CountMoves);
            // Solution files are named by collection folder and level file, and index 5 maps to
            // Tutorial\06.xml.
            Assert.Equal("0,1 0,1 2,0", Run(() => SolutionMoves("Tutorial\\06.xml")));

            // Index 3 is the fourth and last Classic level, the collection list showing 4 levels.
            Open("Classic.xml", 3);
            Play(0, 1, 4, 5, 4, 5, 4, 0, 5, 5);
            Assert.Equal(IngameStrings.FinishedLastLevel, Accept());
        }

        // Job 10
        [Fact]
        public void ToolbarStepsThroughTheLevelsInRangeUndoesRestartsAndPauses()
        {
            Open("Classic.xml", 0);
            // With no moves and no saved solution (both cleared by the constructor), only next is
            // enabled on the first level.
            host.WaitFor(() => Enabled("previous", "next", "undo", "solution") == "False True False False");
            TapButton("previous");
            // Previous is disabled on level 0, so the tap leaves the index unchanged.
            Assert.Equal(0, Run(() => Index));

            string start = Run(BallCells);
            TapWall(2, 5);
            host.WaitFor(() => !Moving() && Button("undo").Enabled);
            Assert.NotEqual(start, Run(BallCells));
            TapButton("undo");
            host.WaitFor(() => Level.Player.Moves == 0);
            Assert.Equal(start, Run(BallCells));
            // Undo also takes the move back out of the solution being recorded.
            Assert.Empty(Run(() => Level.SolutionData.Moves));

            TapWall(2, 5);
            host.WaitFor(() => !Moving() && Level.Player.Moves == 1);
            Level played = Run(() => Level);
            TapButton("restart");
            // Restart replaces the Level object, so the wait compares references.
            host.WaitFor(() => Level != played);
            Assert.Equal(start + " 0", Run(() => BallCells() + " " + Level.Player.Moves));

            for (int i = 1; i <= 3; i++)
            {
                TapButton("next");
                // The lambda reads the loop variable i while the iteration is still running,
                // because WaitFor returns before the loop moves on.
                host.WaitFor(() => Index == i);
            }
            Assert.Equal("True False", Run(() => Enabled("previous", "next")));
            TapButton("next");
            // On the last level next is disabled, so the tap does not move past index 3.
            Assert.Equal(3, Run(() => Index));
            TapButton("previous");
            host.WaitFor(() => Index == 2);

            TapButton("menu");
            host.WaitFor(() => host.Top is PauseMenuScreen);
        }

        // Issue 11.9, 11.17 and 17.29: a toolbar at x 100, 300 wide, with three items of 20 and gaps of 10.
        [Theory]
        [InlineData(Toolbar.ButtonAlignments.Left, "110 140 170")]
        [InlineData(Toolbar.ButtonAlignments.Center, "210 240 270")]
        [InlineData(Toolbar.ButtonAlignments.Right, "320 350 380")]
        public void AToolbarLaysItsItemsOutFromItsPositionOneGapApart(Toolbar.ButtonAlignments alignment, string xs)
        {
            // Worked for Left: the first item starts one gap in, at 110, then each next one is 20
            // + 10 further. Center: the items span 3 × 20 + 2 × 10 = 80, so they start at 100 +
            // 150 − 40 = 210. Right: they end at the right edge, 400, and so start at 320.
            Toolbar toolbar = new Toolbar(new Vector2(100, 400), new Vector2(300, 50), null, alignment, 10);
            Separator[] items = { new Separator(20, toolbar), new Separator(20, toolbar), new Separator(20, toolbar) };
            foreach (Separator item in items)
                toolbar.AddToToolbar(item);
            Assert.Equal(xs, string.Join(" ", items.Select(i => i.AbsolutePosition.X)));
        }

        // Job 11
        [Fact]
        public void TutorialLevelsShowTheirHintOncePerLoadOtherCollectionsNone()
        {
            string[] hints = { IngameStrings.Tutorial1, IngameStrings.Tutorial2, IngameStrings.Tutorial3, IngameStrings.Tutorial4,
                IngameStrings.Tutorial5, IngameStrings.Tutorial6, IngameStrings.Tutorial7 };
            for (int i = 0; i < hints.Length; i++)
            {
                Open("Tutorial.xml", i);
                Assert.Equal(hints[i], Accept());
            }
            // Five frames with the screen still on top show that the last level's hint does not
            // come up again on its own; only the restart below reloads it.
            host.Frames(5);
            Assert.Same(screen, Run(() => host.Top));
            TapButton("restart");
            Assert.Equal(IngameStrings.Tutorial7, Accept());

            Open("Classic.xml", 0);
            host.Frames(5);
            Assert.Same(screen, Run(() => host.Top));
        }

        // Job 13
        [Fact]
        public void AWinCountsInTheCollectionListAndTurnsTheLevelGreen()
        {
            // MenuTexts adds and removes screens, so it runs on the game's thread; each
            // collection's count is finished over total levels.
            Assert.Equal("Classic (0/4)|-Tutorial- (0/7)", Run(() => MenuTexts(new LevelCollectionSelectScreen())));
            Assert.Equal("First push DarkRed|Every side DarkRed", Run(() => MenuTexts(new LevelSelectScreen("Tutorial.xml"))));

            Open("Tutorial.xml", 0);
            Accept();
            // Three moves, 0,1 then 0,3 then 0,3, finish the first tutorial level.
            Play(0, 1, 0, 3, 0, 3);
            Assert.Equal(IngameStrings.FinishedLevel, Accept());

            Assert.Equal("Classic (0/4)|-Tutorial- (1/7)", Run(() => MenuTexts(new LevelCollectionSelectScreen())));
            Assert.Equal("First push LimeGreen|Every side DarkRed", Run(() => MenuTexts(new LevelSelectScreen("Tutorial.xml"))));
        }

        // Job 14
        [Fact]
        public void TheShortestSolutionIsKeptAndTheSolutionButtonReplaysItToTheEnd()
        {
            // The longer solution is played first, then the shortest, then the longer again; the
            // saved solution must stay the four-move one after the third win.
            int[] shortest = { 2, 5, 4, 0, 0, 2, 2, 5 };
            int[] longer = { 0, 1, 2, 5, 4, 0, 0, 2, 2, 5 };
            List<string> saved = new List<string>();
            foreach (int[] moves in new[] { longer, shortest, longer })
            {
                Open("Classic.xml", 0);
                // The button is enabled exactly when an earlier pass saved a solution, so it is
                // disabled on the first pass only.
                host.WaitFor(() => Button("solution").Enabled == (saved.Count > 0));
                Play(moves);
                Assert.Equal(IngameStrings.FinishedLevel, Accept());
                saved.Add(Run(() => SolutionMoves("Classic\\01.xml")));
            }
            Assert.Equal(new[] { "0,1 2,5 4,0 0,2 2,5", "2,5 4,0 0,2 2,5", "2,5 4,0 0,2 2,5" }, saved);
            Assert.Equal(4, Run(() => ReadProgress("Classic.xml").LevelProgresses[0].CountMoves));

            Open("Classic.xml", 0);
            host.WaitFor(() => Button("solution").Enabled);
            TapButton("solution");
            // A replay with animation takes many frames, hence the longer 20-second timeout.
            host.WaitFor(() => host.Top is OkMessageBoxScreen, 20);
            // The board is empty, so BallCells gives "" and the string starts with a space before
            // the move count.
            Assert.Equal(" 4", Run(() => BallCells() + " " + Level.Player.Moves));
            Assert.Equal(IngameStrings.FinishedLevel, Accept());
        }

        // Issue fault 2: without animation the last click raises LevelGameOver inside Wall_Clicked,
        // and the last replayed move inside DoNextStepOfSolution.
        [Fact]
        public void AMoveThatEndsTheLevelAtOnceIsCountedAndSavedSoItsSolutionReplaysToTheEnd()
        {
            // Constants.Animate is static and shared with the running game, so it is saved here
            // and restored in finally for the other tests.
            bool animate = Constants.Animate;
            try
            {
                Run(() => Constants.Animate = false);
                Open("Classic.xml", 1);
                int movesAtEnd = -1;
                // The handler is attached to the current Level object and records the move count
                // when the level ends.
                Run(() => Level.LevelGameOver += player => movesAtEnd = player.Moves);
                Play(0, 1, 2, 0, 5, 1, 5, 1, 2, 0);
                host.WaitFor(() => host.Top is OkMessageBoxScreen);
                Assert.Equal(5, movesAtEnd);
                Assert.Equal(5, Run(() => ReadProgress("Classic.xml").LevelProgresses[1].CountMoves));
                Assert.Equal("0,1 2,0 5,1 5,1 2,0", Run(() => SolutionMoves("Classic\\02.xml")));

                Accept();
                // Winning moved the screen on to index 2, so previous returns to the level just
                // solved.
                TapButton("previous");
                host.WaitFor(() => Index == 1 && Button("solution").Enabled);
                movesAtEnd = -1;
                // Starting the replay and subscribing in one Run lets no frame pass in between,
                // and Level is read after HandleTap, so the handler lands on whatever Level the
                // screen holds by then.
                Run(() =>
                {
                    ButtonSprite solution = Button("solution");
                    solution.HandleTap(solution.AbsolutePosition + solution.Size / 2, new GameTime());
                    Level.LevelGameOver += player => movesAtEnd = player.Moves;
                });
                host.WaitFor(() => host.Top is OkMessageBoxScreen);
                Assert.Equal(5, movesAtEnd);
                Assert.Equal("", Run(BallCells));
            }
            finally
            {
                Run(() => Constants.Animate = animate);
            }
        }

        // Job 15
        [Fact]
        public void LabelsShowMovesElapsedTimeAndTitle()
        {
            Open("Classic.xml", 0);
            host.WaitFor(() => Label("Moves") == string.Format(IngameStrings.Moves, 0));
            Assert.Equal("Through the wall", Run(() => Label("TitleAuthor")));
            TapWall(2, 5);
            host.WaitFor(() => Label("Moves") == string.Format(IngameStrings.Moves, 1));
            // The Time label reaches 00:00:02 only after two seconds of play, within WaitFor's
            // default 10 seconds.
            host.WaitFor(() => Label("Time") == "00:00:02");
        }

        // Job 16
        [Fact]
        public void DragPansAndPinchZoomsTheCameraWithinItsLimits()
        {
            Open("Classic.xml", 1);
            Camera2d camera = Run(() => (Camera2d)Field(screen, "camera"));
            float width = Run(() => (float)host.Game.GraphicsDevice.Viewport.Width);
            // Cell centres are turned into screen points with the camera's transform at its
            // current zoom.
            Vector2 left = Run(() => CellOnScreen(1, 2)), right = Run(() => CellOnScreen(4, 2)), middle = Run(() => CellOnScreen(2, 2));

            // Spreading two fingers 50 px zooms by 0.5, within the limits 1 and 2.
            List<string> zooms = new List<string>();
            host.Touch(1, TouchLocationState.Pressed, left);
            host.Touch(2, TouchLocationState.Pressed, right);
            foreach (float spread in new[] { 50f, 150f, -150f, -100f })
            {
                host.Touch(2, TouchLocationState.Moved, right + new Vector2(spread, 0));
                zooms.Add(Run(() => camera.Zoom.ToString("0.00", CultureInfo.InvariantCulture)));
            }
            host.Touch(2, TouchLocationState.Released, right);
            host.Touch(1, TouchLocationState.Released, left);
            // Each Moved event changes the zoom by 0.01 per pixel of change in spread since the
            // last event, then clamps it to 1…2: +50 gives 1.50, +100 gives 2.50 clamped to 2.00,
            // −300 gives −1.00 clamped to 1.00, and +50 gives 1.50.
            Assert.Equal("1.50 2.00 1.00 1.50", string.Join(" ", zooms));

            // The board follows a drag: 40 px to the left moves the camera 40 px right; a long drag
            // stops where the view reaches the edge of the board (half the screen / zoom).
            float x = Run(() => camera.Position.X);
            List<float> positions = new List<float>();
            foreach (float drag in new[] { -40f, 400f })
            {
                host.Touch(1, TouchLocationState.Pressed, middle);
                host.Touch(1, TouchLocationState.Moved, middle + new Vector2(drag, 0));
                host.Touch(1, TouchLocationState.Released, middle + new Vector2(drag, 0));
                positions.Add(Run(() => camera.Position.X));
            }
            // The zoom is still 1.5 here; the 40 px drag is checked to three decimal places.
            Assert.Equal(x + 40, positions[0], 3);
            Assert.Equal(width / 2 / 1.5f, positions[1], 3);
            // Pinches and drags must not count as moves.
            Assert.Equal(0, Run(() => Level.Player.Moves));
        }

        // Job 17 (and issue fault 5)
        [Fact]
        public void EffectsPlayOnMovesWhenSoundsAreOnAndMusicWhileALevelIsOpen()
        {
            bool music = Constants.PlayMusic, sounds = Constants.PlaySounds, animate = Constants.Animate;
            try
            {
                // With animation off, the move's sounds and its results happen inside Wall_Clicked
                // itself.
                Run(() => { Constants.PlayMusic = false; Constants.PlaySounds = true; Constants.Animate = false; });
                Open("Tutorial.xml", 0);
                Accept();
                Assert.Equal(MediaState.Stopped, Run(() => MediaPlayer.State));
                // One OpenAL source taken shows that the move played one effect while sounds were
                // on.
                Assert.Equal(1, Run(() => SoundsPlayedBy(0, 1)));
                Run(() => Constants.PlaySounds = false);
                // With sounds off, the two clicks that finish the level take no sources.
                Assert.Equal(0, Run(() => SoundsPlayedBy(0, 3) + SoundsPlayedBy(0, 3)));
                Assert.Equal("", Run(BallCells));

                Run(() => Constants.PlayMusic = true);
                Open("Classic.xml", 0);
                host.WaitFor(() => MediaPlayer.State == MediaState.Playing);
                // Issue 11.7: the next song's start reaches ActiveSongChanged.
                int changes = 0;
                Run(() => ((Music)Field(screen, "songs")).ActiveSongChanged += (sender, e) => changes++);
                host.WaitFor(() => changes > 0, 20);
                // Issue fault 5: leaving unloads the songs; stopping them afterwards must not throw.
                Run(() => host.Screens.RemoveScreen(screen));
                Assert.Equal(MediaState.Stopped, Run(() => MediaPlayer.State));
            }
            finally
            {
                Run(() => { Constants.PlayMusic = music; Constants.PlaySounds = sounds; Constants.Animate = animate; });
            }
        }


        private T Run<T>(Func<T> f) => host.Run(f);

        private void Run(Action action) => host.Run(action);

        /// <summary>
        /// Looks the name up on the object's runtime type; Type.GetField does not return private
        /// fields declared on base classes, so names must be declared on that class.
        /// </summary>
        private static object Field(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>
        /// These read the screen's fields at each call, so after a restart or a level change they
        /// return the current objects.
        /// </summary>
        private Level Level => (Level)Field(screen, "level");

        private int Index => (int)Field(screen, "levelIndex");

        private ButtonSprite Button(string name) => (ButtonSprite)Field(screen, name + "Button");

        /// <summary>
        /// Invokes the Level's private method that reports whether anything on the board is still
        /// animating.
        /// </summary>
        private bool Moving() => (bool)typeof(Level).GetMethod("elementsAreStillMoving", Any).Invoke(Level, null);

        private string BallCells()
        {
            List<string> cells = new List<string>();
            for (int y = 0; y < Level.Height; y++)
                for (int x = 0; x < Level.Width; x++)
                    if (Level.TileMapObjectArray[x, y] is Ball)
                        cells.Add(x + "," + y);
            // Gives "" when no ball is left, which the tests use to check that the board is
            // cleared.
            return string.Join(" ", cells);
        }

        private void Open(string collection, int index)
        {
            // The screen is built on the test's thread, but the screen list is changed only on the
            // game's thread.
            screen = new GameplayScreen(collection, index);
            host.Run(() =>
            {
                foreach (GameScreen s in host.Screens.GetScreens())
                    host.Screens.RemoveScreen(s);
                host.Screens.AddScreen(screen, PlayerIndex.One);
            });
            // Two frames give the new screen time to load before the test reads its fields.
            host.Frames(2);
        }

        /// <summary>Taps OK on the message box that comes up over the level; returns its text.</summary>
        private string Accept()
        {
            // Waiting for Active as well as on top lets the box's transition finish, so the tap
            // reaches its OK button.
            host.WaitFor(() => host.Top is OkMessageBoxScreen && host.Top.ScreenState == ScreenState.Active);
            GameScreen box = Run(() => host.Top);
            ButtonSprite ok = (ButtonSprite)Field(box, "okButton");
            host.Tap(Run(() => ok.AbsolutePosition + ok.Size / 2));
            // Waits until the box is gone from the list, not just no longer on top.
            host.WaitFor(() => !host.Screens.GetScreens().Contains(box));
            return (string)Field(box, "message");
        }

        private void TapWall(int x, int y) => host.Tap(Run(() => CellOnScreen(x, y)));

        private void TapButton(string name)
        {
            ButtonSprite button = Run(() => Button(name));
            // Taps the button's centre as scaled.
            host.Tap(Run(() => button.AbsolutePosition + button.Size * button.Scale / 2));
        }

        private void Play(params int[] cells)
        {
            // Walls are clicked directly rather than tapped, with a wait for movement to end
            // before each move; an odd count of numbers throws on the missing y.
            for (int i = 0; i < cells.Length; i += 2)
            {
                Point p = new Point(cells[i], cells[i + 1]);
                host.WaitFor(() => !Moving());
                host.Run(() => Level.Wall_Clicked(p));
            }
        }

        private string Enabled(params string[] names) => string.Join(" ", names.Select(n => Button(n).Enabled));

        private string Label(string name) => ((Balls.UI.Label.ImageLabel)Field(screen, "label" + name)).Text;

        private string MenuTexts(TextMenuScreen menu)
        {
            host.Screens.AddScreen(menu, PlayerIndex.One);
            IEnumerable<MenuLabel> labels = ((IList<MenuEntry>)typeof(TextMenuScreen).GetProperty("MenuEntries", Any).GetValue(menu)).OfType<MenuLabel>();
            // LevelSelectScreen's first two labels give text and colour (LimeGreen finished,
            // DarkRed not); the collection screen's labels with a "(" carry the finished counts.
            string texts = menu is LevelSelectScreen
                ? string.Join("|", labels.Take(2).Select(l => l.Text + " " + (l.Color == Color.LimeGreen ? "LimeGreen" : l.Color == Color.DarkRed ? "DarkRed" : "?")))
                : string.Join("|", labels.Where(l => l.Text.Contains("(")).Select(l => l.Text));
            host.Screens.RemoveScreen(menu);
            return texts;
        }

        private Vector2 CellOnScreen(int x, int y)
        {
            // Example: cell 2,2 has its centre at 2.5 × StandardDimension on both axes, plus
            // Offset, in board coordinates before the camera transform.
            Vector2 cell = new Vector2(x + 0.5f, y + 0.5f) * Constants.StandardDimension + Constants.Offset;
            return Vector2.Transform(cell, ((Camera2d)Field(screen, "camera")).GetTransformation());
        }

        /// <summary>Clicks a wall and returns how many OpenAL sources the sounds of the move took.</summary>
        private int SoundsPlayedBy(int x, int y)
        {
            // Reaches into MonoGame's OpenAL controller and counts how many sources are in use
            // before and after the click.
            Type type = typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.OpenALSoundController");
            object controller = type.GetField("_instance", Any).GetValue(null);
            System.Collections.IList inUse = (System.Collections.IList)type.GetField("inUseSourcesCollection", Any).GetValue(controller);
            int before = inUse.Count;
            Level.Wall_Clicked(new Point(x, y));
            return inUse.Count - before;
        }

        private static PlayerProgressData ReadProgress(string collection)
        {
            using (FileStream stream = File.OpenRead(UserFile("PlayerProgress", collection)))
                return new PlayerProgress(stream).Data;
        }

        private static string SolutionMoves(string levelPath)
        {
            using (FileStream stream = File.OpenRead(UserFile("Solution", levelPath)))
                return string.Join(" ", new PlayerSolution(stream).Data.Moves.Select(m => m.x + "," + m.y));
        }

        /// <summary>
        /// Joined with backslashes, the path lands as one file name in the parent folder of
        /// ProgramUserData, as set up by GameHost.
        /// </summary>
        private static string UserFile(string kind, string name) => Constants.ProgramUserData + "\\" + kind + "\\" + name;

        private static void ForgetProgressAndSolutions()
        {
            // Deletes files in that parent folder whose names begin with the progress or solution
            // prefix, so other files there are kept.
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(Constants.ProgramUserData)))
                if (file.StartsWith(UserFile("PlayerProgress", "")) || file.StartsWith(UserFile("Solution", "")))
                    File.Delete(file);
        }
    }
}
