/*
 * Drives the game's menus by tapping the middle of their entries or buttons, then checks the
 * screen stack as type names joined in the order GetScreens returns them. Coordinates and screen
 * state are always read inside host.Run, and the taps and waits go through the host. Non-public
 * menu entries and fields are reached by reflection with Hidden. Every test instance records the
 * config and progress files before it writes them, along with the sound and music flags. Dispose
 * returns to the main menu and then puts those values back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Balls.GameStateManagement.Screens;
using GameStateManagement;
using GameStateManagement.ImageMenu;
using Microsoft.Xna.Framework;
using SpriteLibrary;
using Xunit;
using Image = GameStateManagement.TextMenu.Image;
using Label = GameStateManagement.TextMenu.Label;

namespace Balls.Tests
{
    [Collection("Game")]
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// Only non-public instance members are found with these flags. A public or static member
        /// would come back null, and the following GetValue or Invoke would throw.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>
        /// The stack every test starts from, as Names prints it. Tests append the names of the
        /// screens they open.
        /// </summary>
        private const string Menu = "BackgroundScreen ImageMainMenuScreen";
        private readonly GameHost host;
        /// <summary>
        /// Maps a path to the file's bytes as found before this test wrote it. Null means there was
        /// no file, so Dispose deletes it.
        /// </summary>
        private readonly Dictionary<string, byte[]> backups = new Dictionary<string, byte[]>();
        /// <summary>
        /// Read when the instance is built. xUnit builds one instance per test, so each test
        /// restores the flags it found.
        /// </summary>
        private readonly bool playSounds = Constants.PlaySounds;
        private readonly bool playMusic = Constants.PlayMusic;

        public MenuTests(GameHost host)
        {
            this.host = host;
            // Recorded before any test can delete or rewrite Config.xml.
            Backup(ConfigPath);
            host.ToMainMenu();
        }

        private static string ConfigPath => Constants.ProgramUserData + "\\Config.xml";

        /// <summary>
        /// Returns to the menu and resets the flags before writing the files back. A file the
        /// closing screens may have saved is therefore replaced by the recorded bytes.
        /// </summary>
        public void Dispose()
        {
            host.ToMainMenu();
            host.Run(() => { Constants.PlaySounds = playSounds; Constants.PlayMusic = playMusic; });
            foreach (KeyValuePair<string, byte[]> file in backups)
                if (file.Value == null) File.Delete(file.Key); else File.WriteAllBytes(file.Key, file.Value);
        }

        [Fact]
        public void MainMenuEntriesOpenTheirScreensAndBackReturns()
        {
            GameScreen menu = host.Run(() => host.Top);
            // Index i of this array must match image entry i of the main menu.
            Type[] opened = { typeof(LevelCollectionSelectScreen), typeof(OptionsMenuScreen), typeof(AboutMenuScreen) };
            for (int i = 0; i < opened.Length; i++)
            {
                TapImageEntry(i);
                WaitTop(opened[i]);
                Assert.Equal(Menu + " " + opened[i].Name, Names());
                TapLabel(IngameStrings.Back);
                // Compares by reference, so Back must return to the same menu instance, not a new
                // one.
                WaitBackTo(menu);
            }
        }

        [Fact]
        public void ExitAsksYesNoOverTheMenuAndNoReturnsToIt()
        {
            GameScreen menu = host.Run(() => host.Top);
            // Image entry 3 is the exit entry.
            TapImageEntry(3);
            GameScreen box = WaitTop(typeof(YesNoMessageBoxScreen));
            Assert.Equal(Menu + " YesNoMessageBoxScreen", Names());
            // The covered menu loses input focus (IsActive) but keeps ScreenState.Active under the
            // message box.
            Assert.False(host.Run(() => menu.IsActive));
            Assert.Equal(ScreenState.Active, host.Run(() => menu.ScreenState));
            TapButton(box, "noButton");
            WaitBackTo(menu);
        }

        [Fact]
        public void OptionsToggleSoundsAndMusicAndLeavingSavesConfigThatLoadConfigReads()
        {
            // Starting with no file lets the assertion after the toggles show that tapping alone
            // writes nothing.
            File.Delete(ConfigPath);
            TapImageEntry(1);
            GameScreen options = WaitTop(typeof(OptionsMenuScreen));
            string sOn = IngameStrings.Sounds + IngameStrings.On, sOff = IngameStrings.Sounds + IngameStrings.Off;
            string mOn = IngameStrings.Music + IngameStrings.On, mOff = IngameStrings.Music + IngameStrings.Off;
            // The two labels' texts and what Constants.PlaySounds and PlayMusic hold.
            var state = () => host.Run(() => (Labels(options)[0].Text, Labels(options)[1].Text, Constants.PlaySounds, Constants.PlayMusic));
            Assert.Equal((sOn, mOn, true, true), state());
            TapLabel(sOn);
            Assert.Equal((sOff, mOn, false, true), state());
            TapLabel(mOn);
            Assert.Equal((sOff, mOff, false, false), state());
            // Three taps leave sounds on and music off, which is the (true, false) the saved file
            // must hold.
            TapLabel(sOff);
            Assert.Equal((sOn, mOff, true, false), state());
            Assert.False(File.Exists(ConfigPath));

            TapLabel(IngameStrings.Back);
            // Waits until the options screen has left the stack, not just until the menu is on
            // top, because the file is expected only once it is gone.
            host.WaitFor(() => host.Top is ImageMainMenuScreen && !host.Screens.GetScreens().Contains(options));
            var saved = (ConfigData)new XmlSerializer(typeof(ConfigData)).Deserialize(new StringReader(File.ReadAllText(ConfigPath)));
            Assert.Equal((true, false), (saved.PlaySounds, saved.PlayMusic));

            MethodInfo loadConfig = typeof(GameAndroid).GetMethod("LoadConfig", Hidden);
            // The flags are first set to the opposite of the saved values, so only reading the
            // file can give (true, false) afterwards.
            host.Run(() => { Constants.PlaySounds = false; Constants.PlayMusic = true; loadConfig.Invoke(host.Game, null); });
            Assert.Equal((true, false), (Constants.PlaySounds, Constants.PlayMusic));
        }

        [Fact]
        public void AboutShowsLogoAndCopyrightAndOpensGraphicsAndMusicNotices()
        {
            TapImageEntry(2);
            GameScreen about = WaitTop(typeof(AboutMenuScreen));
            Assert.IsType<Image>(host.Run(() => Entries(about)[0]));
            Assert.False(host.Run(() => Labels(about).Single(l => l.Text == IngameStrings.CopyrightString).IsSelectable));

            foreach ((string entry, Type screen, string notice) in new[] {
                (IngameStrings.AboutGraphics, typeof(CopyrightNoticeImagesScreen), IngameStrings.CopyrightNoticeImages),
                (IngameStrings.AboutMusic, typeof(CopyrightNoticeMusicScreen), IngameStrings.CopyrightNoticeMusic) })
            {
                TapLabel(entry);
                GameScreen shown = WaitTop(screen);
                Assert.Contains(host.Run(() => Labels(shown)), l => l.Text == notice && !l.IsSelectable);
                TapLabel(IngameStrings.Back);
                // Each notice screen's Back must return to this same About instance.
                WaitBackTo(about);
            }
            TapLabel(IngameStrings.Back);
            WaitTop(typeof(ImageMainMenuScreen));
        }

        [Fact]
        public void LevelCollectionsShowTitleAndFinishedCountAndOpenTheirLevelSelect()
        {
            // Levels 1 and 4 finished gives "(2/7)". Classic with nothing finished gives "(0/4)".
            WriteProgress("Tutorial.xml", 1, 4);
            WriteProgress("Classic.xml");
            TapImageEntry(0);
            GameScreen collections = WaitTop(typeof(LevelCollectionSelectScreen));
            string[] texts = host.Run(() => Labels(collections).Select(l => l.Text).ToArray());
            // The order of the two collections is not fixed here, so they are sorted before
            // comparing. Back follows as the third label.
            Assert.Equal(new[] { "-Tutorial- (2/7)", "Classic (0/4)" }, texts.Take(2).OrderBy(t => t));
            Assert.Equal(IngameStrings.Back, texts[2]);

            // -Tutorial- is chosen by the level select tests.
            TapLabel("Classic (0/4)");
            GameScreen select = WaitTop(typeof(LevelSelectScreen));
            Assert.Equal("Classic.xml", Field(select, "fileName"));
            Assert.Equal("Through the wall", host.Run(() => Labels(select)[0].Text));
            TapLabel(IngameStrings.Back);
            WaitBackTo(collections);
        }

        /// <summary>
        /// Seven levels make four on the first page and three on the second. Finished levels 1 and
        /// 4 are green: "Every side" on page one and "Paint" at the top of page two.
        /// </summary>
        [Fact]
        public void LevelSelectPagesByFourColoursFinishedLevelsAndLoadsTheChosenLevel()
        {
            WriteProgress("Tutorial.xml", 1, 4);
            GameScreen select = OpenTutorialLevelSelect();
            Color red = Color.DarkRed, green = Color.LimeGreen;
            var first = new[] { ("First push", red), ("Every side", green), ("Colours", red), ("All at once", red) };
            Assert.Equal(first, Page(select));
            // The tuple is (previous selectable, next selectable). The first page offers only
            // "next".
            Assert.Equal((false, true), PagingSelectable(select));

            TapLabel(IngameStrings.NextPage);
            Assert.Equal(new[] { ("Paint", green), ("Only red", red), ("Boom", red) }, Page(select).Take(3));
            Assert.Equal((true, false), PagingSelectable(select));
            TapLabel(IngameStrings.PreviousPage);
            Assert.Equal(first, Page(select));
            Assert.Equal((false, true), PagingSelectable(select));

            TapLabel(IngameStrings.NextPage);
            TapLabel("Boom");
            host.WaitFor(() => host.Top is LoadingScreen);
            // Loading a level can take longer, hence the 15 second limit.
            host.WaitFor(() => host.Screens.GetScreens().Any(s => s is GameplayScreen), 15);
            GameScreen gameplay = host.Run(() => host.Screens.GetScreens().OfType<GameplayScreen>().Single());
            Assert.StartsWith("GameplayScreen", Names());
            Assert.Equal("Tutorial.xml", Field(gameplay, "levelCollectionFileName"));
            // "Boom" is the seventh level, so its index is 6.
            Assert.Equal(6, Field(gameplay, "levelIndex"));
        }

        [Fact]
        public void BlankEntryOnTheLastLevelPageStartsNothing()
        {
            GameScreen select = OpenTutorialLevelSelect();
            TapLabel(IngameStrings.NextPage);
            // The fourth slot of the three-level page is a blank label that cannot be selected.
            Label blank = host.Run(() => Labels(select)[3]);
            Assert.Equal("", host.Run(() => blank.Text));
            Assert.False(host.Run(() => blank.IsSelectable));

            host.Tap(host.Run(() => blank.Bounds.Center.ToVector2()));
            host.Frames(10);
            // Ten frames after the tap the stack is unchanged, so nothing was started.
            Assert.Equal(Menu + " LevelCollectionSelectScreen LevelSelectScreen", Names());
        }

        // As on a resume from the background: each menu keeps its entries and the level page.
        [Fact]
        public void MenusActivatedAgainWithTheirInstanceKeepTheirEntries()
        {
            GameScreen menu = host.Run(() => host.Top);
            GameScreen select = OpenTutorialLevelSelect();
            GameScreen collections = host.Run(() => host.Screens.GetScreens().OfType<LevelCollectionSelectScreen>().Single());
            TapLabel(IngameStrings.NextPage);
            foreach (GameScreen screen in new[] { menu, collections, select })
            {
                object[] entries = host.Run(() => Entries(screen).Cast<object>().ToArray());
                host.Run(() => screen.ActivateScreenLoadContent(true));
                Assert.Equal(entries, host.Run(() => Entries(screen).Cast<object>().ToArray()));
            }
            // Label 2 is still "Boom", so the level select stays on its second page.
            Assert.Equal("Boom", host.Run(() => Labels(select)[2].Text));
        }

        [Fact]
        public void OkMessageBoxCoversTheLevelUntilOkReturnsFocus()
        {
            // Loads level 0 of the tutorial, which opens with an OK box carrying the Tutorial1
            // text.
            LoadLevel("Tutorial.xml");
            GameScreen box = WaitTop(typeof(OkMessageBoxScreen), 15);
            GameScreen gameplay = host.Run(() => host.Screens.GetScreens()[0]);
            Assert.Equal("GameplayScreen OkMessageBoxScreen", Names());
            Assert.Equal(IngameStrings.Tutorial1, Field(box, "message"));
            Assert.False(host.Run(() => gameplay.IsActive));
            // The gameplay screen has lost focus but is not hidden under the box.
            Assert.NotEqual(ScreenState.Hidden, host.Run(() => gameplay.ScreenState));

            TapButton(box, "okButton");
            WaitBackTo(gameplay);
        }

        [Fact]
        public void PauseFromTheToolbarResumesOrQuitsToTheMainMenu()
        {
            LoadLevel("Classic.xml");
            host.WaitFor(() => host.Top is GameplayScreen, 15);
            GameScreen gameplay = host.Run(() => host.Top);

            // The pause menu is opened from the gameplay screen's menuButton field, not from a
            // menu entry.
            TapButton(gameplay, "menuButton");
            WaitTop(typeof(PauseMenuScreen));
            Assert.Equal("GameplayScreen PauseMenuScreen", Names());
            Assert.False(host.Run(() => gameplay.IsActive));
            TapLabel(IngameStrings.ResumeGame);
            WaitBackTo(gameplay);

            TapButton(gameplay, "menuButton");
            WaitTop(typeof(PauseMenuScreen));
            TapLabel(IngameStrings.QuitGame);
            GameScreen box = WaitTop(typeof(YesNoMessageBoxScreen));
            Assert.Equal("GameplayScreen PauseMenuScreen YesNoMessageBoxScreen", Names());
            TapButton(box, "yesButton");
            // Quitting passes through a LoadingScreen before the main menu returns alone.
            host.WaitFor(() => host.Top is LoadingScreen);
            WaitTop(typeof(ImageMainMenuScreen));
            Assert.Equal(Menu, Names());
        }

        private GameScreen OpenTutorialLevelSelect()
        {
            TapImageEntry(0);
            GameScreen collections = WaitTop(typeof(LevelCollectionSelectScreen));
            // Matched by prefix because the "(n/7)" suffix depends on the progress file.
            TapLabel(host.Run(() => Labels(collections).First(l => l.Text.StartsWith("-Tutorial- (")).Text));
            return WaitTop(typeof(LevelSelectScreen));
        }

        private (string, Color)[] Page(GameScreen select) =>
            host.Run(() => Labels(select).Take(4).Select(l => (l.Text, l.Color)).ToArray());

        /// <summary>
        /// Single throws if either paging label is missing or appears twice.
        /// </summary>
        private (bool, bool) PagingSelectable(GameScreen select) =>
            host.Run(() => (Labels(select).Single(l => l.Text == IngameStrings.PreviousPage).IsSelectable,
                            Labels(select).Single(l => l.Text == IngameStrings.NextPage).IsSelectable));

        // A collection's progress saved as PlayerProgress saves it, with the given levels finished.
        private void WriteProgress(string collectionFile, params int[] finished)
        {
            // The progress is built from the shipped collection, so LevelProgresses has one slot
            // per level to index.
            string path = Constants.ProgramUserData + "\\PlayerProgress\\" + collectionFile;
            // Recorded before the file is overwritten, so Dispose can restore or delete it.
            Backup(path);
            PlayerProgress progress;
            using (Stream stream = TitleContainer.OpenStream("Content\\Level\\" + collectionFile))
                progress = new PlayerProgress(new LevelCollection(stream));
            foreach (int level in finished)
                progress.Data.LevelProgresses[level] = new LevelProgressData(5, 10, "Ich");
            using (FileStream file = new FileStream(path, FileMode.Create))
                progress.Save(file);
        }

        private void Backup(string path)
        {
            // Only the first call for a path records it. A second write in the same test keeps the
            // original bytes, not the test's own.
            if (!backups.ContainsKey(path))
                backups[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        private void LoadLevel(string file) =>
            host.Run(() => LoadingScreen.Load(host.Screens, true, PlayerIndex.One, new GameplayScreen(file, 0)));

        private string Names() => host.Run(() => string.Join(" ", host.Screens.GetScreens().Select(s => s.GetType().Name)));

        private GameScreen WaitTop(Type type, double seconds = 10)
        {
            // Requires ScreenState.Active as well as the type, so the screen has finished its
            // transition before being tapped.
            host.WaitFor(() => type.IsInstanceOfType(host.Top) && host.Top.ScreenState == ScreenState.Active, seconds);
            return host.Run(() => host.Top);
        }

        /// <summary>
        /// Same instance, Active, and IsActive means the screen is back and has regained input
        /// focus.
        /// </summary>
        private void WaitBackTo(GameScreen screen) =>
            host.WaitFor(() => host.Top == screen && screen.ScreenState == ScreenState.Active && screen.IsActive);

        /// <summary>
        /// Read as IList because the entries mix image buttons, labels and images.
        /// </summary>
        private static IList Entries(GameScreen screen) =>
            (IList)screen.GetType().GetProperty("MenuEntries", Hidden).GetValue(screen);

        private static List<Label> Labels(GameScreen screen) => Entries(screen).OfType<Label>().ToList();

        private static object Field(object owner, string name) =>
            owner.GetType().GetField(name, Hidden).GetValue(owner);

        private void TapImageEntry(int index) =>
            host.Tap(host.Run(() => ((ImageButton)Entries(host.Top)[index]).Bounds.Center.ToVector2()));

        /// <summary>
        /// Single throws unless exactly one label on the top screen has this text.
        /// </summary>
        private void TapLabel(string text) =>
            host.Tap(host.Run(() => Labels(host.Top).Single(l => l.Text == text).Bounds.Center.ToVector2()));

        // The middle of a button sprite, where ButtonSprite.HandleTap takes a tap.
        private void TapButton(GameScreen screen, string field)
        {
            host.Tap(host.Run(() =>
            {
                ButtonSprite button = (ButtonSprite)Field(screen, field);
                // Size is scaled before halving, so the point is the centre as drawn: position
                // (100,50), size (64,32), scale 0.5 gives (116,58).
                return button.AbsolutePosition + button.Size * button.Scale / 2;
            }));
        }
    }
}
