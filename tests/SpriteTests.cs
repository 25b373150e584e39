// Sprite sheets as the game loads them, and the sprite library: touches on sprites and buttons,
// grid and sheet-name animations, colour fades and shrink / grow.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Balls.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using SpriteLibrary;
using SpriteLibrary.Effects;
using SpriteSheetRuntime;
using Xunit;

namespace Balls.Tests
{
    /// <summary>
    /// Shares the GameHost fixture with the other "Game" collection classes; xUnit runs the tests
    /// of one collection one after another, so the touch panel and graphics device are never used
    /// by two tests at once.
    /// </summary>
    [Collection("Game")]
    public class SpriteTests
    {
        /// <summary>
        /// Reads the private frame rectangle of SpriteLibrary.AnimatedSprite through reflection;
        /// Source uses it, and it also serves Balls.AnimatedSprite, which the explosion test passes
        /// as that base type.
        /// </summary>
        private static readonly FieldInfo animationSource = typeof(SpriteLibrary.AnimatedSprite)
            .GetField("recAnimationSource", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly GameHost host;

        public SpriteTests(GameHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Loads each sheet the game uses and asks it for every sprite name built from the game's
        /// enums and button lists; each must give a non-empty rectangle lying wholly inside the
        /// sheet's texture, and a failure message names the sheet, the sprite and both rectangles.
        /// </summary>
        [Fact]
        public void EverySheetTheGameUsesHoldsEveryNameItLooksUp()
        {
            string[] colours = Enum.GetNames(typeof(Constants.BallColors));
            string[] walls = Enum.GetNames(typeof(Constants.WallActions));
            // Crosses names with suffixes: States({"Undo"}, "", "_hover") gives "Undo" and
            // "Undo_hover".
            IEnumerable<string> States(string[] names, params string[] suffixes)
            {
                return names.SelectMany(n => suffixes.Select(suffix => n + suffix));
            }
            WithContent(content =>
            {
                SpriteSheets sheets = new SpriteSheets(content);
                // Without at least one explosion frame, the range of names below would be empty
                // and that sheet would pass unchecked.
                Assert.True(sheets.Explosion.Count > 0);
                // Walls must hold every WallActions name plain, but hover and pressed states only
                // for the names after the first; explosion frames are named 1 up to the sheet's
                // count; index 8 is the MenuButtons entry checked after the loop.
                var names = new (string, SpriteSheet, IEnumerable<string>)[]
                {
                    ("Balls", sheets.Balls, colours),
                    ("Separators", sheets.Separators, colours),
                    ("Paintbuckets", sheets.Paintbuckets, colours),
                    ("Walls", sheets.Walls, walls.Concat(States(walls.Skip(1).ToArray(), "_hover", "_pressed"))),
                    ("Warps", sheets.Warps, new[] { "Warp", "Overlay" }),
                    ("Bomb", sheets.Bomb, Enum.GetNames(typeof(Constants.BombCountdown))),
                    ("Explosion", sheets.Explosion, Enumerable.Range(1, sheets.Explosion.Count).Select(i => i.ToString())),
                    ("UI\\Buttons", content.Load<SpriteSheet>("UI\\Buttons"), States(new[] { "PreviousLevel", "NextLevel",
                        "Undo", "RestartLevel", "Solution", "Menu" }, "", "_hover", "_pressed", "_disabled")),
                    ("UI\\MenuButtons", content.Load<SpriteSheet>("UI\\MenuButtons"), States(new[] { "StartGameButton",
                        "OptionsButton", "AboutButton", "ExitButton" }, "", "_Hover", "_Pressed")),
                    ("UI\\MessageBoxButtons", content.Load<SpriteSheet>("UI\\MessageBoxButtons"),
                        States(new[] { "OkButton", "YesButton", "NoButton" }, "", "_Hover", "_Pressed")),
                };
                foreach ((string sheetName, SpriteSheet sheet, IEnumerable<string> spriteNames) in names)
                    foreach (string name in spriteNames)
                    {
                        Rectangle source = sheet.SourceRectangle(name);
                        Assert.True(!source.IsEmpty && sheet.Texture.Bounds.Contains(source),
                            sheetName + " " + name + " " + source + " lies outside " + sheet.Texture.Bounds);
                    }
                // Screens load through LocalizedAssets; with no de-DE or de variant the plain sheet comes back.
                Assert.Same(names[8].Item2, LocalizedAssets.Load<SpriteSheet>("UI\\MenuButtons", new CultureInfo("de-DE"), content));
                // Returns 0 only because WithContent needs a result.
                return 0;
            });
        }

        /// <summary>
        /// Moves one finger over a sprite drawn through a scale-and-shift camera and records the
        /// events each Update raises, with "|" closing each update. A press at (250,220) maps back
        /// to ((250-10)/2, 220/2) = (120,110), inside the bounds; (100,100) maps back to (45,50),
        /// outside.
        /// </summary>
        [Fact]
        public void SpriteReportsTouchesThroughItsTransformation()
        {
            List<string> events = host.Run(() =>
            {
                List<string> seen = new List<string>();
                using Texture2D texture = new Texture2D(host.Game.GraphicsDevice, 40, 20);
                // Bounds (100,100)-(140,120); the camera doubles and shifts by 10: (210,200)-(290,240).
                SpriteLibrary.Sprite sprite = new SpriteLibrary.Sprite(texture, new Vector2(100, 100));
                // The scale comes before the translation, so a point p is shown at 2p + (10,0).
                sprite.TransformationMatrix = Matrix.CreateScale(2) * Matrix.CreateTranslation(10, 0, 0);
                sprite.MouseEnter += (s, e) => seen.Add("enter");
                sprite.MouseLeave += (s, e) => seen.Add("leave");
                sprite.MouseHover += (s, hover) => seen.Add(hover ? "hover" : "unhover");
                sprite.MouseDown += (s, e) => seen.Add("press");
                sprite.MouseUp += (s, e) => seen.Add("release");
                GameTime time = new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1 / 60.0));
                void Step(TouchLocationState? state, float x, float y)
                {
                    // A null state updates without adding a touch.
                    if (state.HasValue)
                        Touch(state.Value, new Vector2(x, y));
                    sprite.Update(time);
                    seen.Add("|");
                }
                Step(TouchLocationState.Pressed, 250, 220);
                // With the finger still down on the sprite, this update reports hover again but no
                // second enter or press.
                Step(null, 0, 0);
                Step(TouchLocationState.Moved, 100, 100);
                Step(TouchLocationState.Moved, 250, 220);
                Step(TouchLocationState.Released, 250, 220);
                // After the release, an update without touch gives leave and unhover.
                Step(null, 0, 0);
                // Inside the untransformed bounds, but (55,55) once mapped back: not the sprite.
                Step(TouchLocationState.Pressed, 120, 110);
                Step(TouchLocationState.Released, 120, 110);
                // Lifted outside after pressing inside: no release.
                Step(TouchLocationState.Pressed, 250, 220);
                Step(TouchLocationState.Moved, 100, 100);
                Step(TouchLocationState.Released, 100, 100);
                return seen;
            });
            Assert.Equal("hover enter press | hover | leave unhover | hover enter | hover release | leave unhover | | | "
                + "hover enter press | leave unhover | |", string.Join(" ", events));
        }

        /// <summary>
        /// Leaving at 3.5 s after entering at 2 s gives the leave event a dwell of 1.5; taps are
        /// then checked against the bounds grown by Scale.
        /// </summary>
        [Fact]
        public void ButtonReportsHoverWithDwellTimeAndAnswersTapsInsideItsScaledBounds()
        {
            List<string> events = host.Run(() =>
            {
                List<string> seen = new List<string>();
                using Texture2D texture = new Texture2D(host.Game.GraphicsDevice, 8, 8);
                // Position (100,100), size (80,40); at Scale 1.5 the tap area spans x 100 to 220
                // and y 100 to 160, edges included, as the expected results show.
                ButtonSprite button = new ButtonSprite(new Vector2(100, 100), new Vector2(80, 40), texture, texture, texture, texture);
                button.ButtonMouseEnter += b => seen.Add("enter");
                button.ButtonMouseLeave += (b, dwell) => seen.Add("leave " + dwell.TotalSeconds);
                button.ButtonMouseHover += (b, hover) => seen.Add(hover ? "hover" : "unhover");
                button.ButtonMouseUp += (b, dwell) => seen.Add("tap " + dwell.TotalSeconds);
                // Hover comes from Update reading the touch panel; taps from the screens passing
                // each Tap gesture's position to HandleTap.
                Touch(TouchLocationState.Pressed, new Vector2(120, 110));
                button.Update(new GameTime(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1 / 60.0)));
                Touch(TouchLocationState.Moved, new Vector2(300, 110));
                button.Update(new GameTime(TimeSpan.FromSeconds(3.5), TimeSpan.FromSeconds(1 / 60.0)));
                Touch(TouchLocationState.Released, new Vector2(300, 110));
                // Reads the panel once more, so the queued release is taken without a button
                // Update.
                TouchPanel.GetState();

                GameTime time = new GameTime(TimeSpan.FromSeconds(4), TimeSpan.FromSeconds(1 / 60.0));
                button.Scale = 1.5f;
                // Both corners count as inside; one pixel past the right, bottom or left edge does
                // not. Each accepted tap raises ButtonMouseUp inside HandleTap, so its "tap" entry
                // comes before the result, and its dwell of 2 is the tap time of 4 s minus the
                // enter at 2 s.
                foreach (Vector2 tap in new[] { new Vector2(100, 100), new Vector2(220, 160), new Vector2(221, 130),
                    new Vector2(150, 161), new Vector2(99, 130) })
                    seen.Add(tap + " " + button.HandleTap(tap, time));
                // A disabled button turns down a tap in the middle of its area and raises no
                // event.
                button.Enabled = false;
                seen.Add("disabled " + button.HandleTap(new Vector2(150, 130), time));
                return seen;
            });
            Assert.Equal(new[] { "hover", "enter", "leave 1.5", "unhover",
                "tap 2", "{X:100 Y:100} True", "tap 2", "{X:220 Y:160} True", "{X:221 Y:130} False",
                "{X:150 Y:161} False", "{X:99 Y:130} False", "disabled False" }, events);
        }

        /// <summary>
        /// A 96 by 64 texture cut into a 3 by 2 grid gives 32 by 32 frames, shown along the top
        /// row, then along the bottom row, one every 0.1 s.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GridAnimationShowsFramesRowByRowThenLoopsOrEnds(bool loop)
        {
            var (shown, ended, animating) = host.Run(() =>
            {
                using Texture2D texture = new Texture2D(host.Game.GraphicsDevice, 96, 64);
                SpriteLibrary.AnimatedSprite sprite = new SpriteLibrary.AnimatedSprite(texture, Vector2.Zero, new Point(3, 2), 0.1f, loop);
                int endings = 0;
                sprite.AnimationEnded += (s, animation) => endings++;
                List<string> frames = new List<string>();
                void Step(double seconds)
                {
                    sprite.Update(Frame(seconds));
                    frames.Add(Source(sprite).X + "," + Source(sprite).Y);
                }
                // Updating before StartAnimation leaves the first frame, however much time passes.
                Step(0.5);
                sprite.StartAnimation();
                // 0.06 s is short of the 0.1 s frame time, so the frame stays.
                Step(0.06);
                // Each 0.11 s update advances one frame: five updates reach (64,32), and the last
                // three either wrap to the top row or stay on the last frame.
                for (int i = 0; i < 8; i++)
                    Step(0.11);
                return (string.Join(" ", frames), endings, sprite.Animating);
            });
            // Not animating yet, then too little time for a frame, then one frame per update.
            string expected = "0,0 0,0 32,0 64,0 0,32 32,32 64,32 " + (loop ? "0,0 32,0 64,0" : "64,32 64,32 64,32");
            Assert.Equal(expected, shown);
            // A looping animation never raises AnimationEnded and keeps Animating; one that ends
            // raises it once, although its last frame gets three more updates.
            Assert.Equal(loop ? 0 : 1, ended);
            Assert.Equal(loop, animating);
        }

        /// <summary>
        /// Plays the explosion sheet by its frame names 1 to Count, in a 2 by 3 grid at 0.02 s a
        /// frame, and records each frame rectangle when it changes.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExplosionPlaysItsSheetFramesThenLoopsOrEnds(bool loop)
        {
            var (shown, expected, ended, animating) = WithContent(content =>
            {
                SpriteSheet sheet = new SpriteSheets(content).Explosion;
                string[] names = Enumerable.Range(1, sheet.Count).Select(i => i.ToString()).ToArray();
                // As Level.bombExplodes makes it.
                Balls.AnimatedSprite explosion = new Balls.AnimatedSprite(sheet, names, new Point(2, 3), 0.02f, loop);
                int endings = 0;
                explosion.AnimationEnded += (s, animation) => endings++;
                explosion.StartAnimation();
                List<Rectangle> frames = new List<Rectangle> { Source(explosion) };
                // With n names, 2n updates bring a looping run back to the first frame and four
                // more reach the third, giving the first three names again; without looping the
                // last frame stays.
                for (int i = 0; i < 2 * names.Length + 4; i++)
                {
                    explosion.Update(Frame(1 / 60.0));
                    // Only changes are kept, so each frame appears once however many updates it
                    // lasts.
                    if (Source(explosion) != frames[frames.Count - 1])
                        frames.Add(Source(explosion));
                }
                List<Rectangle> wanted = names.Select(sheet.SourceRectangle).ToList();
                return (frames, loop ? wanted.Concat(wanted.Take(3)).ToList() : wanted, endings, explosion.Animating);
            });
            // At 60 frames a second a 0.02 s frame lasts two updates.
            Assert.Equal(expected, shown);
            Assert.Equal(loop ? 0 : 1, ended);
            Assert.Equal(loop, animating);
        }

        /// <summary>
        /// The sprite is tinted before the effect is built and turned green after; the expected
        /// values show that Fade runs to or from the tint it saw when built, and that StartEffect
        /// overwrites the green with the start colour.
        /// </summary>
        [Theory]
        [InlineData("ColorFade")]
        [InlineData("FadeIn")]
        [InlineData("FadeOut")]
        public void ColourFadeRunsFromItsStartToItsEndColourInItsSteps(string kind)
        {
            Color tint = new Color(200, 100, 50);
            // The tint at zero alpha, the transparent end of a fade.
            Color transparent = Color.FromNonPremultiplied(200, 100, 50, 0);
            (Color start, Color end) = kind == "ColorFade" ? (Color.Red, Color.Blue)
                : kind == "FadeIn" ? (transparent, tint) : (tint, transparent);
            var (colours, running) = Play(sprite =>
            {
                sprite.Color = tint;
                IEffect effect = kind == "ColorFade" ? new ColorFade(sprite, Color.Red, Color.Blue)
                    : new Fade(sprite, kind == "FadeIn" ? Fade.FadeBehavior.FadeIn : Fade.FadeBehavior.FadeOut);
                sprite.Color = Color.Green;
                return effect;
            }, sprite => sprite.Color, 5);
            // Four steps: each of the first four updates moves a quarter of the way and the fifth
            // keeps the end colour; EffectRuns is already false after the fourth update, the one
            // that reaches the end.
            Assert.Equal(new[] { start, Color.Lerp(start, end, 0.25f), Color.Lerp(start, end, 0.5f),
                Color.Lerp(start, end, 0.75f), end, end }, colours);
            Assert.Equal(new[] { true, true, true, false, false }, running);
        }

        [Theory]
        [InlineData(ShrinkGrow.ShrinkGrowBehavior.Shrink)]
        [InlineData(ShrinkGrow.ShrinkGrowBehavior.Grow)]
        public void ShrinkGrowScalesBetweenOneAndZeroInItsSteps(ShrinkGrow.ShrinkGrowBehavior behavior)
        {
            var (scales, running) = Play(sprite =>
            {
                // The scale of 0.6 is overwritten: the first reading after StartEffect is 1 for
                // Shrink and 0 for Grow.
                sprite.Scale = 0.6f;
                return new ShrinkGrow(sprite, behavior);
            }, sprite => sprite.Scale, 5);
            float[] expected = behavior == ShrinkGrow.ShrinkGrowBehavior.Shrink
                ? new[] { 1, 0.75f, 0.5f, 0.25f, 0, 0 } : new[] { 0, 0.25f, 0.5f, 0.75f, 1, 1 };
            Assert.Equal(expected, scales);
            Assert.Equal(new[] { true, true, true, false, false }, running);
        }

        [Theory]
        [InlineData("ColorFade")]
        [InlineData("Grow")]
        public void TimedEffectsStartAtTheirStartAndEndOnceTheirTimeIsUp(string kind)
        {
            // With a time instead of steps only the first and last readings are compared:
            // ColorFade leaves the scale at 1, and Grow leaves the colour white. Five updates make
            // 83 ms, short of 90; the sixth makes 100 ms.
            var (seen, running) = Play(sprite => kind == "ColorFade" ? new ColorFade(sprite, Color.Red, Color.Blue)
                : new ShrinkGrow(sprite, ShrinkGrow.ShrinkGrowBehavior.Grow), sprite => sprite.Color + " " + sprite.Scale, 6,
                time: TimeSpan.FromMilliseconds(90));
            // 90 ms are up in the sixth update of 1/60 s.
            Assert.Equal(kind == "ColorFade" ? new[] { Color.Red + " 1", Color.Blue + " 1" }
                : new[] { Color.White + " 0", Color.White + " 1" }, new[] { seen.First(), seen.Last() });
            Assert.Equal(new[] { true, true, true, true, true, false }, running);
        }

        /// <summary>
        /// One quarter step, then AbortEffect before the second update: the value stays a quarter
        /// of the way along and EffectRuns turns false, for both kinds of effect.
        /// </summary>
        [Fact]
        public void AbortedEffectsStopWhereTheyAre()
        {
            var (colours, fadeRuns) = Play(sprite => new ColorFade(sprite, Color.Black, Color.White), sprite => sprite.Color, 1, true);
            var (scales, shrinkRuns) = Play(sprite => new ShrinkGrow(sprite, ShrinkGrow.ShrinkGrowBehavior.Shrink),
                sprite => sprite.Scale, 1, true);
            Assert.Equal(Color.Lerp(Color.Black, Color.White, 0.25f), colours.Last());
            Assert.Equal(0.75f, scales.Last());
            Assert.Equal(new[] { true, false, true, false }, fadeRuns.Concat(shrinkRuns));
        }

        // Starts the effect for 4 steps or for the given time, updates it (once more after AbortEffect if abort) and
        // returns what read shows after the start and each update, and whether it still runs.
        private (List<T>, List<bool>) Play<T>(Func<SpriteLibrary.Sprite, IEffect> make, Func<SpriteLibrary.Sprite, T> read,
            int updates, bool abort = false, TimeSpan? time = null)
        {
            return host.Run(() =>
            {
                using Texture2D texture = new Texture2D(host.Game.GraphicsDevice, 8, 8);
                SpriteLibrary.Sprite sprite = new SpriteLibrary.Sprite(texture, Vector2.Zero);
                IEffect effect = make(sprite);
                // A TimeSpan starts a timed effect; otherwise the effect runs in 4 steps, which
                // the quarter values in the tests above rely on.
                if (time.HasValue)
                    effect.StartEffect(time.Value);
                else
                    effect.StartEffect(4);
                // The first reading is taken after StartEffect and before any update, so seen
                // holds one more entry than runs.
                List<T> seen = new List<T> { read(sprite) };
                List<bool> runs = new List<bool>();
                for (int i = 0; i < updates + (abort ? 1 : 0); i++)
                {
                    // The abort comes on the extra last pass, just before its update, so that
                    // update shows whether the effect holds still.
                    if (abort && i == updates)
                        effect.AbortEffect();
                    effect.UpdateEffect(Frame(1 / 60.0));
                    seen.Add(read(sprite));
                    runs.Add(effect.EffectRuns);
                }
                return (seen, runs);
            });
        }

        /// <summary>
        /// Each call gets its own content manager on the Content folder inside host.Run, and
        /// unloads it even when an assertion in f fails.
        /// </summary>
        private T WithContent<T>(Func<ContentManagerSpriteSheet, T> f)
        {
            return host.Run(() =>
            {
                ContentManagerSpriteSheet content = new ContentManagerSpriteSheet(host.Game.Services, "Content");
                try { return f(content); }
                finally { content.Unload(); }
            });
        }

        /// <summary>
        /// Queues one touch for finger 0 and puts the enabled gestures back afterwards, so later
        /// code sees them as they were.
        /// </summary>
        private static void Touch(TouchLocationState state, Vector2 position)
        {
            // With gestures off, the screens see no Tap from these touches.
            GestureType gestures = TouchPanel.EnabledGestures;
            TouchPanel.EnabledGestures = GestureType.None;
            GameHost.AddTouchEvent(0, state, position);
            TouchPanel.EnabledGestures = gestures;
        }

        private static Rectangle Source(SpriteLibrary.AnimatedSprite sprite)
        {
            return (Rectangle)animationSource.GetValue(sprite);
        }

        /// <summary>
        /// Total time stays at 10 s; only the elapsed time varies between calls.
        /// </summary>
        private static GameTime Frame(double seconds)
        {
            return new GameTime(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(seconds));
        }
    }
}
