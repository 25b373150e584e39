// Level, GameLogic and the level files: the shipped levels are solvable, the elements keep their
// rules, levels and collections survive Save/Load, and the faults of issues 7 and 11 stay mended.
// Boards of their own are in tests/Levels and reach the output as Content/Level/Tests/*.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Balls.Content;
using Balls.MapObjects;
using Balls.MapObjects.Interfaces;
using Microsoft.Xna.Framework;
using SpriteSheetRuntime;
using Xunit;

namespace Balls.Tests
{
    [Collection("Game")]
    public class LevelTests
    {
        private static SpriteSheets sheets;
        private static SoundEffects sounds;
        private readonly GameHost host;

        public LevelTests(GameHost host)
        {
            this.host = host;
        }

        [Theory]
        [InlineData("Tutorial\\01.xml", "0,1 0,3 0,3")]
        [InlineData("Tutorial\\02.xml", "1,6 4,0 6,1")]
        [InlineData("Tutorial\\03.xml", "0,1 3,0 0,1 0,2")]
        [InlineData("Tutorial\\04.xml", "3,3")]
        [InlineData("Tutorial\\05.xml", "0,1 0,1 0,3 0,3")]
        [InlineData("Tutorial\\06.xml", "0,1 0,1 2,0")]
        [InlineData("Tutorial\\07.xml", "0,1 0,1 0,3 0,3")]
        [InlineData("Classic\\01.xml", "2,5 4,0 0,2 2,5")]
        [InlineData("Classic\\02.xml", "0,1 2,0 5,1 5,1 2,0")]
        [InlineData("Classic\\03.xml", "0,1 3,3 0,1 0,1")]
        [InlineData("Classic\\04.xml", "0,1 4,5 4,5 4,0 5,5")]
        public void ShippedLevelIsFinishedByItsSolution(string path, string solution)
        {
            OnGame(false, () =>
            {
                Level level = Load(path);
                int finished = 0;
                level.LevelGameOver += player => finished++;
                Point[] clicks = Clicks(solution);
                for (int i = 0; i < clicks.Length; i++)
                {
                    Assert.Equal(0, finished);
                    level.Wall_Clicked(clicks[i]);
                }
                Assert.Equal(1, finished);
                Assert.Equal(clicks.Length, level.Player.Moves);
                Assert.DoesNotMatch("[0-9]", Balls(level));
            });
        }

        [Fact]
        public void WallsPushTheirLineOneCellInTheirDirection()
        {
            // Each click is followed by the balls it leaves (a digit is a ball's colour).
            OnGame(false, () =>
            {
                Level level = Load("Tests\\Walls.xml");
                Assert.Equal(".......|.0..1..|...2...|..4.5..|...3...|.......|.......", Balls(level));
                // MoveAll pushes the four lines through it away from itself.
                level.Wall_Clicked(new Point(3, 3));
                Assert.Equal(".......|.0.21..|.......|.4...5.|.......|...3...|.......", Balls(level));
                // MoveRight moves every ball of the row one cell, the farthest first.
                level.Wall_Clicked(new Point(0, 1));
                Assert.Equal(".......|..0.21.|.......|.4...5.|.......|...3...|.......", Balls(level));
                level.Wall_Clicked(new Point(2, 0));
                Assert.Equal(".......|....21.|..0....|.4...5.|.......|...3...|.......", Balls(level));
                level.Wall_Clicked(new Point(6, 2));
                Assert.Equal(".......|....21.|.0.....|.4...5.|.......|...3...|.......", Balls(level));
                level.Wall_Clicked(new Point(1, 6));
                Assert.Equal(".......|.0..21.|.4.....|.....5.|.......|...3...|.......", Balls(level));
                // A ball at the far wall stays, and so does the ball behind it.
                level.Wall_Clicked(new Point(0, 1));
                Assert.Equal(".......|..0.21.|.4.....|.....5.|.......|...3...|.......", Balls(level));
                Assert.Equal(6, level.Player.Moves);
            });
        }

        [Fact]
        public void BombCountsDownPerMoveAndAtZeroClearsItsCrossButNotWalls()
        {
            OnGame(false, () =>
            {
                Level level = Load("Tests\\Bombs.xml");
                level.Wall_Clicked(new Point(0, 1));
                Bomb moved = Assert.IsType<Bomb>(level.TileMapObjectArray[2, 1]);
                Assert.Equal(Constants.BombCountdown.Zero, moved.BombCount);
                Assert.Equal(".......|....12.|...03..|.......|.......", Balls(level));

                // Moved at Zero, it explodes in (3,1): the balls above/below/left/right go,
                // the wall at (3,0) and the balls outside the cross stay.
                level.Wall_Clicked(new Point(0, 1));
                Assert.Equal(".......|.....2.|....3..|.......|.......", Balls(level));
                Assert.IsType<Empty>(level.TileMapObjectArray[3, 1]);
                Assert.IsType<Empty>(level.TileMapObjectArray[2, 1]);
                Assert.IsType<Wall>(level.TileMapObjectArray[3, 0]);
                // A bomb that is not moved does not count down.
                Assert.Equal(Constants.BombCountdown.Bomb2, Assert.IsType<Bomb>(level.TileMapObjectArray[1, 3]).BombCount);
            });
        }

        [Fact]
        public void PaintbucketRepaintsTheBallPassingThrough()
        {
            OnGame(false, () =>
            {
                // Tutorial 05: a yellow ball, a red bucket and a red ball in row 1.
                Level level = Load("Tutorial\\05.xml");
                Assert.StartsWith("......|.1..0.|", Balls(level));
                level.Wall_Clicked(new Point(0, 1));
                Paintbucket bucket = Assert.IsType<Paintbucket>(level.TileMapObjectArray[2, 1]);
                Assert.Equal(Constants.BallColors.Red, Assert.IsType<Ball>(bucket.filledWith).Color);
                // Out of the bucket it stays red and pairs with the red ball.
                level.Wall_Clicked(new Point(0, 1));
                Assert.StartsWith("......|......|", Balls(level));
                Assert.False(bucket.isFilled);
                Assert.Same(bucket, level.TileMapObjectArray[2, 1]);
            });
        }

        [Fact]
        public void SeparatorLetsOnlyItsColourThrough()
        {
            OnGame(false, () =>
            {
                // Tutorial 06: blue, red, red separator, red in row 1.
                Level level = Load("Tutorial\\06.xml");
                Assert.StartsWith(".......|.30..0.|", Balls(level));
                level.Wall_Clicked(new Point(0, 1));
                Separator separator = Assert.IsType<Separator>(level.TileMapObjectArray[3, 1]);
                Assert.Equal(Constants.BallColors.Red, Assert.IsType<Ball>(separator.filledWith).Color);
                Assert.StartsWith(".......|..30.0.|", Balls(level));
                // The red ball leaves and pairs; the blue one is held before the empty separator.
                level.Wall_Clicked(new Point(0, 1));
                Assert.StartsWith(".......|..3....|", Balls(level));
                Assert.False(separator.isFilled);
            });
        }

        [Fact]
        public void WarpPassesElementsToItsPartner()
        {
            OnGame(false, () =>
            {
                Level level = Load("Tests\\Warps.xml");
                Warp entry = Assert.IsType<Warp>(level.TileMapObjectArray[3, 1]);
                Warp exit = Assert.IsType<Warp>(level.TileMapObjectArray[4, 3]);
                Assert.Same(exit, entry.warpPartner);

                // The red ball enters (3,1) and comes to rest in its partner (4,3).
                level.Wall_Clicked(new Point(0, 1));
                Assert.Equal(".......|..1....|.......|....0..|.......", Balls(level));
                Assert.False(entry.isFilled);
                Assert.Equal(new Point(4, 3), exit.filledWith.Position);
                // While the partner is filled, the warp takes nothing.
                level.Wall_Clicked(new Point(0, 1));
                Assert.Equal(".......|..1....|.......|....0..|.......", Balls(level));
                // Pushed on, the ball leaves the partner; then the warp takes the next one.
                level.Wall_Clicked(new Point(6, 3));
                Assert.Equal(".......|..1....|.......|...0...|.......", Balls(level));
                level.Wall_Clicked(new Point(0, 1));
                Assert.Equal(".......|.......|.......|...01..|.......", Balls(level));

                // Issue 11.14: a filled warp still takes a ball while its partner is empty.
                level = Load("Tests\\WarpFilled.xml");
                level.Wall_Clicked(new Point(0, 1));
                Assert.Equal(".......|.....1.|.......|..0....|.......", Balls(level));
            });
        }

        [Fact]
        public void LevelFileBuildsTheBoard()
        {
            OnGame(false, () =>
            {
                Level level = Load("Tests\\AllElements.xml");
                Assert.Equal("All elements", level.Title);
                Assert.Equal("Tests", level.Author);
                Assert.Equal(3, level.GameVersion);
                Assert.Equal(
                    "W0 W2 W2 W2 W2 W2 W0|W4 B0 P4(X3) X9 O42 . W3|W4 X0 S2(B2) B5 O41(B1) . W3|W0 W5 W5 W5 W5 W5 W1",
                    Describe(level));
            });
        }

        [Fact]
        public void SaveWritesWhatTheLevelConstructorReadsBack()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Content", "Level", "Tests");
            string name = "Saved-" + Guid.NewGuid().ToString("N") + ".xml";
            Directory.CreateDirectory(folder);
            try
            {
                OnGame(false, () =>
                {
                    Level level = Load("Tests\\AllElements.xml");
                    string fresh = Describe(level);
                    // A move that empties the separator and one warp and fills the other warp.
                    level.Wall_Clicked(new Point(0, 2));
                    string played = Describe(level);
                    Assert.NotEqual(fresh, played);
                    using (Stream stream = File.Create(Path.Combine(folder, name)))
                        level.Save(stream);

                    Level read = Load("Tests\\" + name);
                    Assert.Equal(played, Describe(read));
                    Assert.Equal("All elements", read.Title);
                    Assert.Equal("Tests", read.Author);
                    Assert.Equal(3, read.GameVersion);
                });
            }
            finally
            {
                File.Delete(Path.Combine(folder, name));
            }
        }

        [Fact]
        public void LevelCollectionSaveWritesWhatLoadReadsAndLoadRefusesADoctype()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Content", "Level", "Tutorial.xml");
            LevelCollection collection;
            using (Stream stream = File.OpenRead(path))
                collection = new LevelCollection(stream);
            Assert.Equal("-Tutorial-", collection.Data.Title);
            Assert.Equal(7, collection.Data.Levels.Count);

            MemoryStream saved = new MemoryStream();
            collection.Save(saved);
            saved.Position = 0;
            LevelCollection read = new LevelCollection(saved);
            Assert.Equal(collection.Data.Title, read.Data.Title);
            Assert.Equal(collection.Data.Author, read.Data.Author);
            Assert.Equal(
                collection.Data.Levels.Select(l => l.LevelTitle + "/" + l.LevelAuthor + "/" + l.LevelPath),
                read.Data.Levels.Select(l => l.LevelTitle + "/" + l.LevelAuthor + "/" + l.LevelPath));
            Assert.Equal("Tutorial\\07.xml", read.Data.Levels[6].LevelPath);

            // A DOCTYPE is refused and the loaded data stays.
            LevelCollectionData before = read.Data;
            string doctype = "<?xml version=\"1.0\"?><!DOCTYPE x [<!ENTITY e \"T\">]>"
                + "<LevelCollectionData Title=\"&e;\" Author=\"A\"><Levels /></LevelCollectionData>";
            Assert.ThrowsAny<InvalidOperationException>(() => read.Load(new MemoryStream(Encoding.UTF8.GetBytes(doctype))));
            Assert.Equal(before.Title, read.Data.Title);
            Assert.Same(before.Levels, read.Data.Levels);
        }

        [Fact]
        public void BuiltInTestBoardIsBuiltAndPlayable()
        {
            OnGame(false, () =>
            {
                Level level = new Level(new Point(0, 40), new Point(800, 300), Sheets(), sounds, new Player("Ich"));
                Assert.Equal(
                    "W0 W2 W2 W2 W2 W2 W2 W0|W4 . O36 . . . . W3|W4 . . . B2 . . W3|W4 . B3 W1 P1 . . W3|"
                    + "W4 . B1 . . . . W3|W4 . . P3 . S0 . W3|W4 . . O21 X2 B0 . W3|W0 W5 W5 W5 W5 W5 W5 W0",
                    Describe(level));
                // The yellow ball in row 4 is pushed one cell to the right.
                level.Wall_Clicked(new Point(0, 4));
                Assert.IsType<Empty>(level.TileMapObjectArray[2, 4]);
                Assert.Equal(Constants.BallColors.Yellow, Assert.IsType<Ball>(level.TileMapObjectArray[3, 4]).Color);
                Assert.Equal(1, level.Player.Moves);
            });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BombExplodingOverAQueuedPairDoesNotBreakItsRemoval(bool animate)
        {
            // Issue 7.1: one push moves the red ball next to the other red ball (the pair is
            // queued) and the Zero bomb onto (3,1), whose explosion clears the moved ball first.
            OnGame(animate, () =>
            {
                Level level = Load("Tests\\BombAndPair.xml");
                int finished = 0;
                level.LevelGameOver += player => finished++;
                level.Wall_Clicked(new Point(0, 1));
                Settle(level);
                Assert.Equal(".......|.......|.......", Balls(level));
                Assert.All(Enumerable.Range(1, 5), x => Assert.IsType<Empty>(level.TileMapObjectArray[x, 1]));
                Assert.True(finished > 0);
            });
        }

        [Fact]
        public void UndoWhileElementsMoveWaitsUntilTheMoveIsDone()
        {
            // Issue 7.3: with animation on, Undo during the move is ignored; the queued pair is
            // removed when the move ends, and Undo afterwards brings both balls back.
            OnGame(true, () =>
            {
                Level level = Load("Tutorial\\01.xml");
                string before = Balls(level);
                level.Wall_Clicked(new Point(0, 1));
                level.Update(Frame(1));
                Assert.True(level.UndoIsPossible);
                level.DoUndo();
                Settle(level);
                Assert.Equal("......|......|......|.0.0..|......", Balls(level));
                Assert.Equal(1, level.Player.Moves);

                level.DoUndo();
                Settle(level);
                Assert.Equal(before, Balls(level));
                Assert.Equal(0, level.Player.Moves);
            });
        }

        [Fact]
        public void ASolutionReplaysFromItsFirstMoveEachTime()
        {
            // Issue 11.6: the second replay plays all three moves again, not only the last.
            OnGame(false, () =>
            {
                Level level = Load("Tutorial\\01.xml");
                PlayerSolutionData solution = new PlayerSolutionData
                {
                    Moves = Clicks("0,1 0,3 0,3").Select(p => new PlayerSolutionDataPoint(p.X, p.Y)).ToList()
                };
                level.PlaySolution(solution);
                Settle(level);
                Assert.Equal(3, level.Player.Moves);
                level.PlaySolution(solution);
                Settle(level);
                Assert.Equal(6, level.Player.Moves);
            });
        }

        [Fact]
        public void UndoRedoDropsTheUndoneStepsWhenANewOneIsAdded()
        {
            // Issue 11.10: after two undos and a new step, undo goes back to "a".
            UndoRedo<string> steps = new UndoRedo<string>();
            foreach (string step in new[] { "a", "b", "c" })
                steps.Add(step);
            steps.Undo();
            steps.Undo();
            steps.Add("d");
            Assert.Equal(2, steps.UndoCount);
            Assert.Equal("a", steps.Undo());
            Assert.Equal("d", steps.Redo());
        }

        [Fact]
        public void AMoveOverSeveralCellsEndsOnItsTarget()
        {
            // Issue 11.8: three cells of 65 at the constant speed 3.5 are no whole number of steps.
            OnGame(true, () =>
            {
                Vector2 dimension = Constants.StandardDimension;
                bool constant = Constants.UseConstantMovementSpeed;
                try
                {
                    Constants.StandardDimension = new Vector2(65, 65);
                    Constants.UseConstantMovementSpeed = true;
                    Constants.MovementSpeed = 3.5f;
                    Ball ball = new Ball(new Point(1, 1), Constants.BallColors.Red, Sheets().Balls);
                    ball.Move(new Point(1, 1), new Point(4, 1));
                    for (int i = 0; i < 100; i++)
                        ball.Update(Frame(i));
                    Assert.False(ball.IsMoving);
                    Assert.Equal(ball.GetAbsolutePositionFromTileMapPosition(new Point(4, 1)), ball.AbsolutePosition);
                }
                finally
                {
                    Constants.StandardDimension = dimension;
                    Constants.UseConstantMovementSpeed = constant;
                }
            });
        }

        private void OnGame(bool animate, Action test)
        {
            host.Run(() =>
            {
                bool old = Constants.Animate;
                Constants.Animate = animate;
                try
                {
                    test();
                }
                finally
                {
                    Constants.Animate = old;
                }
            });
        }

        private SpriteSheets Sheets()
        {
            if (sheets == null)
            {
                ContentManagerSpriteSheet content = new ContentManagerSpriteSheet(host.Game.Services, "Content");
                sheets = new SpriteSheets(content);
                sounds = new SoundEffects(content);
            }
            return sheets;
        }

        private Level Load(string path)
        {
            return new Level(path, new Point(0, 40), new Point(800, 300), Sheets(), sounds, new Player("Ich"));
        }

        private static GameTime Frame(int i)
        {
            return new GameTime(TimeSpan.FromSeconds(i * 0.1), TimeSpan.FromSeconds(0.1));
        }

        /// <summary>
        /// Lets moves, fades and explosions run out (one cell takes 20 updates).
        /// </summary>
        private static void Settle(Level level)
        {
            for (int i = 0; i < 200; i++)
                level.Update(Frame(i));
        }

        private static Point[] Clicks(string solution)
        {
            return solution.Split(' ').Select(c => c.Split(','))
                .Select(c => new Point(int.Parse(c[0]), int.Parse(c[1]))).ToArray();
        }

        /// <summary>
        /// The balls on the board, also those in containers, as rows of colour digits ('.' for
        /// no ball) separated by '|'.
        /// </summary>
        private static string Balls(Level level)
        {
            return Rows(level, e =>
            {
                IElement inner = e is IElementContainer c ? c.filledWith : e;
                return inner is Ball b ? ((int)b.Color).ToString() : ".";
            }, "");
        }

        /// <summary>
        /// Every cell: W action, B colour, X bomb count, P/S colour, O partner x y, content in
        /// brackets, '.' empty.
        /// </summary>
        private static string Describe(Level level)
        {
            return Rows(level, Describe, " ");
        }

        private static string Describe(IElement e)
        {
            string content = e is IElementContainer c && c.isFilled ? "(" + Describe(c.filledWith) + ")" : "";
            switch (e)
            {
                case Wall w: return "W" + (int)w.WallAction;
                case Ball b: return "B" + (int)b.Color;
                case Bomb m: return "X" + (int)m.BombCount;
                case Paintbucket p: return "P" + (int)p.Color + content;
                case Separator s: return "S" + (int)s.Color + content;
                case Warp o: return "O" + o.warpPartner.Position.X + o.warpPartner.Position.Y + content;
                default: return ".";
            }
        }

        private static string Rows(Level level, Func<IElement, string> cell, string separator)
        {
            List<string> rows = new List<string>();
            for (int y = 0; y < level.Height; y++)
                rows.Add(string.Join(separator, Enumerable.Range(0, level.Width).Select(x => cell(level.TileMapObjectArray[x, y]))));
            return string.Join("|", rows);
        }
    }
}
