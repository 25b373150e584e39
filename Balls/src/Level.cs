using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Balls.MapObjects;
using Balls.MapObjects.Interfaces;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using SpriteLibrary;
using Balls.Content;

namespace Balls
{
    public class Level : TileMap
    {
        #region private fields
        //Char arrays used to store information from the xml-file
        private Char[,] wallCharMap;
        private Char[,] ballCharMap;
        private Char[,] bombCharMap;
        private Char[,] separatorCharMap;
        private Char[,] paintbucketCharMap;

        private List<Tuple<Point, Point>> warpPartnerList = new List<Tuple<Point, Point>>();
        private List<Tuple<Int32, Int32, XML_Layer.MapObjects, Int32>> filledWithList = new List<Tuple<Int32, Int32, XML_Layer.MapObjects, Int32>>();

        private List<MovingSprite> tempMovingSprites = new List<MovingSprite>();
        private List<AnimatedSprite> tempAnimatedSprites = new List<AnimatedSprite>();
        private List<Point> elementRemainsAfterMovementOnWarp = new List<Point>();

        private GameLogic ballsGameLogic;

        //undoRedoArray mit einer Größe von 32 ist recht viel - der Spieler kann bis zu 32 Movements zurück gehen, 
        //muss aber schon eine gute Vorstellung vom Ablauf der Level haben, um von dieser Funktion wirkich profitieren 
        //zu können und nicht ausversehen zu weit zurück zu gehen. 
        private UndoRedo<IElement[,]> UndoRedo = new UndoRedo<IElement[,]>();

        private Int32 width_XML;
        private Int32 height_XML;

        private SpriteSheets spriteSheets;
        private SoundEffects sounds;
        private String[] explosionAnimationSprites;

        private Boolean solutionIsPlaying = false;
        private Int32 stepInSolution;

        private PlayerSolutionData solution = default(PlayerSolutionData);

        #endregion


        #region public fields

        public String Title { get; private set; }
        public String Author { get; private set; }
        public Int32 GameVersion { get; private set; }

        public Boolean SolutionIsPlaying
        {
            get { return solutionIsPlaying; }
        }

        public GameLogic BallsGameLogic
        {
            get { return ballsGameLogic; }
        }

        public Player Player { get; set; }

        public Boolean UndoIsPossible { get; private set; }

        public PlayerSolutionData SolutionData
        {
            get { return solution; }
        }

        #endregion


        #region constructor and so on

        /// <summary>
        /// Creates the level. 
        /// </summary>
        /// <param name="tileMapPosition"></param>
        /// <param name="tileMapSize"></param>
        public Level(Point tileMapPosition, Point tileMapSize, SpriteSheets spriteSheets, SoundEffects sounds, Player player) : base (new Point(8, 8), tileMapPosition, tileMapSize)
        {
            //Makes a testlevel, that can be changed and edited in the code. By default loading from xml-file is made (see k.o. constructor)
            makeTestLevel(spriteSheets);

            //Create ballsGameLogic
            ballsGameLogic = new GameLogic(this);

            AddEvents();

            BufferReferences(spriteSheets, sounds);

            this.Player = player;

            UndoIsPossible = false;

            initializeSolution("Integrated_Testlevel", Title, Author, player.Name);
        }

        private void makeTestLevel(SpriteSheets spriteSheets)
        {
            //Set walls
            this.SetElement(
                new Wall(
                    0, 0,
                    Constants.WallActions.None,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    0, 1,
                    Constants.WallActions.MoveRight,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    0, 2,
                    Constants.WallActions.MoveRight,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    0, 3,
                    Constants.WallActions.MoveRight,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    0, 4,
                    Constants.WallActions.MoveRight,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    0, 5,
                    Constants.WallActions.MoveRight,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    0, 6,
                    Constants.WallActions.MoveRight,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    0, 7,
                    Constants.WallActions.None,
                    spriteSheets.Walls));

            this.SetElement(
                new Wall(
                    7, 0,
                    Constants.WallActions.None,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 1,
                    Constants.WallActions.MoveLeft,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 2,
                    Constants.WallActions.MoveLeft,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 3,
                    Constants.WallActions.MoveLeft,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 4,
                    Constants.WallActions.MoveLeft,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 5,
                    Constants.WallActions.MoveLeft,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 6,
                    Constants.WallActions.MoveLeft,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 7,
                    Constants.WallActions.None,
                    spriteSheets.Walls));

            this.SetElement(
                new Wall(
                    0, 0,
                    Constants.WallActions.None,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    1, 0,
                    Constants.WallActions.MoveDown,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    2, 0,
                    Constants.WallActions.MoveDown,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    3, 0,
                    Constants.WallActions.MoveDown,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    4, 0,
                    Constants.WallActions.MoveDown,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    5, 0,
                    Constants.WallActions.MoveDown,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    6, 0,
                    Constants.WallActions.MoveDown,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 0,
                    Constants.WallActions.None,
                    spriteSheets.Walls));

            this.SetElement(
                new Wall(
                    0, 7,
                    Constants.WallActions.None,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    1, 7,
                    Constants.WallActions.MoveUp,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    2, 7,
                    Constants.WallActions.MoveUp,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    3, 7,
                    Constants.WallActions.MoveUp,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    4, 7,
                    Constants.WallActions.MoveUp,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    5, 7,
                    Constants.WallActions.MoveUp,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    6, 7,
                    Constants.WallActions.MoveUp,
                    spriteSheets.Walls));
            this.SetElement(
                new Wall(
                    7, 7,
                    Constants.WallActions.None,
                    spriteSheets.Walls));

            this.SetElement(
                new Wall(
                    3, 3,
                    Constants.WallActions.MoveAll,
                    spriteSheets.Walls));

            //Paintbuckets
            this.SetElement(
                new Paintbucket(
                    4, 3,
                    Constants.BallColors.Yellow,
                    spriteSheets.Paintbuckets));
            this.SetElement(
                new Paintbucket(
                    3, 5,
                    Constants.BallColors.Blue,
                    spriteSheets.Paintbuckets));

            //Separators
            this.SetElement(
                new Separator(
                    5, 5,
                    Constants.BallColors.Red,
                    spriteSheets.Separators));

            // Warp
            Warp[] warpPartner = Warp.createTwoWarpFields(
                new Point(2, 1),
                new Point(3, 6),
                spriteSheets.Warps);
            this.SetElement(warpPartner[0]);
            this.SetElement(warpPartner[1]);

            //Balls, they MUST overwrite, who is overwritten before, so they must be last
            this.SetElement(
                new Ball(
                    4, 2,
                    Constants.BallColors.Green,
                    spriteSheets.Balls));
            this.SetElement(
                new Ball(
                    2, 3,
                    Constants.BallColors.Blue,
                    spriteSheets.Balls));
            this.SetElement(
                new Ball(
                    2, 4,
                    Constants.BallColors.Yellow,
                    spriteSheets.Balls));
            this.SetElement(
                new Ball(
                    5, 6,
                    Constants.BallColors.Red,
                    spriteSheets.Balls));

            // Bombs
            this.SetElement(
                new Bomb(
                    new Point(4, 6),
                    Constants.BombCountdown.Bomb2,
                    spriteSheets.Bomb));

            // Every wall placed above needs its click handler before the level is playable.
            for (int i = 0; i < this.Height; i++)
            {
                for (int j = 0; j < this.Width; j++)
                {
                    // EventHandler
                    IElement element = this.TileMapObjectArray[j, i];
                    if (element is Balls.MapObjects.Wall)
                    {
                        Balls.MapObjects.Wall wall = (Balls.MapObjects.Wall)element;
                        wall.WallClicked += Wall_Clicked;
                    }
                }
            }

            // Dererzeit kann in OnEntry nur level geladen werden (Also new Level(path)), deshalb muss der TestLevel Name und Author einfach
            // auf irgendeinen String gestezt werden.
            Author = "Jonas Beispiel";
            Title = "Integriertes Testlevel";
        }


        /// <summary>
        /// Sets a given element inside the tilemap array
        /// </summary>
        /// <param name="element"></param>
        protected void SetElement(IElement element)
        {
            // Later calls overwrite earlier ones on the same cell; nothing is merged.
            this.TileMapObjectArray[element.Position.X, element.Position.Y] = element;
        }

        /// <summary>
        /// This method adds various events needed for the gamemechanic, graphic and sound
        /// </summary>
        private void AddEvents()
        {
            ballsGameLogic.swappingElement += new GameLogic.swappingElementEventHandler(swappingElement);
            ballsGameLogic.warpIn += new GameLogic.warpInEventHandler(warpIn);
            ballsGameLogic.warpOut += new GameLogic.warpOutEventHandler(warpOut);
            ballsGameLogic.paintbucketIn += new GameLogic.paintbucketInEventHandler(paintbucketIn);
            ballsGameLogic.paintBall += new GameLogic.paintBallEventHandler(paintBall);
            ballsGameLogic.paintbucketOut += new GameLogic.paintbucketOutEventHandler(paintbucketOut);
            ballsGameLogic.separatorIn += new GameLogic.separatorInEventHandler(separatorIn);
            ballsGameLogic.separatorOut += new GameLogic.separatorOutEventHandler(separatorOut);
            ballsGameLogic.bombExploded += new GameLogic.bombExplodedEventHandler(bombExplodes);
            ballsGameLogic.valueBalls += new GameLogic.valueBallsEventHandler(valueBalls);
            ballsGameLogic.gameIsOver += new GameLogic.gameIsOverEventHandler(GameOver);

            elementsWereMoved += new elementsWereMovedEventHandler(DoAfterEveryMove);
        }

        /// <summary>
        /// Buffers the reference to ressources like spritsheets and sound
        /// </summary>
        /// <param name="spriteSheets"></param>
        /// <param name="sounds"></param>
        private void BufferReferences(SpriteSheets spriteSheets, SoundEffects sounds)
        {
            this.spriteSheets = spriteSheets;
            fillExplosionAnimationArray();

            this.sounds = sounds;
        }

        /// <summary>
        /// Fills an array with statics Strings as Index for the explosion animation
        /// </summary>
        private void fillExplosionAnimationArray()
        {
            // Frame names are "1", "2", ... one per explosion sprite, matching the sheet count.
            explosionAnimationSprites = new String[spriteSheets.Explosion.Count];

            for (int i = 0; i < explosionAnimationSprites.Length; i++)
                explosionAnimationSprites[i] = (i + 1).ToString();
        }

        /// <summary>
        /// Initializes the solution class. Can also be used to re-/initialize the solution class. 
        /// </summary>
        /// <param name="levelPath"></param>
        /// <param name="levelTitle"></param>
        /// <param name="levelAuthor"></param>
        /// <param name="playerName"></param>
        private void initializeSolution(String levelPath, String levelTitle, String levelAuthor, String playerName)
        {
            solution.LevelPath = levelPath;
            solution.LevelTitle = levelTitle;
            solution.LevelAuthor = levelAuthor;
            solution.PlayerName = playerName;
            solution.Moves = new List<PlayerSolutionDataPoint>();
        }

        /// <summary>
        /// Constructor for filed based levels
        /// </summary>
        /// <param name="level"></param>
        /// <param name="tileMapPosition"></param>
        /// <param name="tileMapSize"></param>
        /// <param name="spriteSheets"></param>
        /// <param name="sounds"></param>
        public Level(String level, Point tileMapPosition, Point tileMapSize, SpriteSheets spriteSheets, SoundEffects sounds, Player player)
            : base(tileMapPosition, tileMapSize)
        {
            //Load level from xml-file
            Load(level);
            //Because the tilemap is not defined yet, because XML will be read in two phases, String and Array must be reset here
            //This is also being done in the standard tilemap
            this.TileMapObjectArray = new IElement[width_XML, height_XML];

            SetObjectSizeAndOffset(tileMapPosition, tileMapSize);

            //Reset tilemap to empty
            this.ClearTileMap();

            //Create Mapobjects
            CreateMapObjects(spriteSheets);

            //Create ballsGameLogic
            ballsGameLogic = new GameLogic(this);

            AddEvents();

            BufferReferences(spriteSheets, sounds);

            this.Player = player;

            UndoIsPossible = false;

            initializeSolution(level, Title, Author, player.Name);
        }
        #endregion


        #region level IO
        /// <summary>
        /// Loads the levels from an xml-file to the array MapObjectArray
        /// </summary>
        /// <param name="levelFile"></param>
        private void Load(String levelFile)
        {
            // The file name is appended to a fixed content folder, so levelFile must be a bare
            // name relative to that folder.
            using (Stream stream = TitleContainer.OpenStream("Content\\Level\\" + levelFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(XML_LevelData));
                XML_LevelData data = (XML_LevelData)serializer.Deserialize(stream);


                this.GameVersion = data.GameVersion;
                Title = data.MapInfo.Title;
                Author = data.MapInfo.Author;
                //Set standard map dimensions, they might look different from the array
                width_XML = data.Map.Width;
                height_XML = data.Map.Height;

                //Fill char-arrays with standard value
                wallCharMap = new Char[width_XML, height_XML];
                ballCharMap = new Char[width_XML, height_XML];
                bombCharMap = new Char[width_XML, height_XML];
                paintbucketCharMap = new Char[width_XML, height_XML];
                separatorCharMap = new Char[width_XML, height_XML];

                // '-' marks an empty cell in every char map; CreateMapObjects skips cells that
                // still hold it.
                FillCharArrayWithChar(wallCharMap, '-');
                FillCharArrayWithChar(ballCharMap, '-');
                FillCharArrayWithChar(bombCharMap, '-');
                FillCharArrayWithChar(paintbucketCharMap, '-');
                FillCharArrayWithChar(separatorCharMap, '-');

                filledWithList = new List<Tuple<Int32, Int32, XML_Layer.MapObjects, Int32>>();
                warpPartnerList = new List<Tuple<Point, Point>>();

                // insert values from xml
                foreach (XML_Layer layer in data.Map.Layer)
                {
                    // Row counter restarts for each layer, so each layer's Map lines are rows 0,
                    // 1, 2, ... from the top.
                    Int32 rowInMap = 0;

                    if (layer.MapObject == XML_Layer.MapObjects.Wall)
                    {
                        for (int j = 0; j < layer.Map.Length; j++)
                        {
                            // Each row is comma separated; every value must be one character,
                            // otherwise Convert.ToChar throws, and more values than the map width
                            // throw an index error.
                            String[] values = layer.Map[j].Split(',');

                            for (int i = 0; i < values.Length; i++)
                                wallCharMap[i, rowInMap] = Convert.ToChar(values[i]);
                            rowInMap++;
                        }
                    }

                    if (layer.MapObject == XML_Layer.MapObjects.Ball)
                    {
                        for (int j = 0; j < layer.Map.Length; j++)
                        {
                            String[] values = layer.Map[j].Split(',');

                            for (int i = 0; i < values.Length; i++)
                                ballCharMap[i, rowInMap] = Convert.ToChar(values[i]);
                            rowInMap++;
                        }
                    }

                    if (layer.MapObject == XML_Layer.MapObjects.Bomb)
                    {
                        for (int j = 0; j < layer.Map.Length; j++)
                        {
                            String[] values = layer.Map[j].Split(',');

                            for (int i = 0; i < values.Length; i++)
                                bombCharMap[i, rowInMap] = Convert.ToChar(values[i]);
                            rowInMap++;
                        }
                    }

                    if (layer.MapObject == XML_Layer.MapObjects.Paintbucket)
                    {
                        for (int j = 0; j < layer.Map.Length; j++)
                        {
                            String[] values = layer.Map[j].Split(',');

                            for (int i = 0; i < values.Length; i++)
                                paintbucketCharMap[i, rowInMap] = Convert.ToChar(values[i]);
                            rowInMap++;
                        }
                    }

                    if (layer.MapObject == XML_Layer.MapObjects.Separator)
                    {
                        for (int j = 0; j < layer.Map.Length; j++)
                        {
                            String[] values = layer.Map[j].Split(',');

                            for (int i = 0; i < values.Length; i++)
                                separatorCharMap[i, rowInMap] = Convert.ToChar(values[i]);
                            rowInMap++;
                        }
                    }

                    if (layer.MapObject == XML_Layer.MapObjects.Warp)
                    {
                        foreach (XML_WarpPartner warpPartner in layer.WarpPartner)
                        {
                            warpPartnerList.Add(new Tuple<Point, Point>(
                                new Point(warpPartner.X1, warpPartner.Y1),
                                new Point(warpPartner.X2, warpPartner.Y2)));
                        }
                    }

                    // This loop sits inside the layer loop, so the FilledWith entries are added
                    // once per layer; with three layers each entry appears three times and is
                    // applied three times in CreateMapObjects.
                    foreach (XML_FilledWith field in data.Map.FilledWith)
                    {
                        filledWithList.Add(new Tuple<Int32, Int32, XML_Layer.MapObjects, Int32>(
                            field.X,
                            field.Y,
                            field.MapObject,
                            field.Value));
                    }
                }

            }
        }

        /// <summary>
        /// Fills a char Array with a given Character
        /// </summary>
        /// <param name="array"></param>
        /// <param name="c"></param>
        private void FillCharArrayWithChar(Char[,] array, Char c)
        {
            for (int i = 0; i < array.GetLength(0); i++)
                for (int j = 0; j < array.GetLength(1); j++)
                    array[i, j] = c;
        }

        /// <summary>
        /// Creates MapObjectes out of the Char arrays and ads them in the tilemap
        /// </summary>
        /// <param name="spriteSheets"></param>
        private void CreateMapObjects(SpriteSheets spriteSheets)
        {
            for (int j = 0; j < this.Height; j++)
            {
                for (int i = 0; i < this.Width; i++)
                {
                    // Ball
                    if (ballCharMap[i, j] != '-')
                        this.SetElement(
                            new Ball(i, j,
                            (Constants.BallColors)Int32.Parse(ballCharMap[i, j].ToString()),
                            spriteSheets.Balls));

                    // Walls
                    if (wallCharMap[i, j] != '-')
                    {
                        Wall wall = new Wall(i, j,
                            (Constants.WallActions)Int32.Parse(wallCharMap[i, j].ToString()),
                            spriteSheets.Walls);

                        // Wall clicks drive the game, so every wall created here must be hooked to
                        // Wall_Clicked.
                        wall.WallClicked += Wall_Clicked;
                        this.SetElement(wall);
                    }

                    // Bombs
                    if (bombCharMap[i, j] != '-')
                        this.SetElement(
                            new Bomb(i, j,
                            (Constants.BombCountdown)Int32.Parse(bombCharMap[i, j].ToString()),
                            spriteSheets.Bomb));

                    // Separator
                    if (separatorCharMap[i, j] != '-')
                        this.SetElement(
                            new Separator(i, j,
                            (Constants.BallColors)Int32.Parse(separatorCharMap[i, j].ToString()),
                            spriteSheets.Separators));

                    // Paintbucket
                    if (paintbucketCharMap[i, j] != '-')
                        this.SetElement(
                            new Paintbucket(i, j,
                            (Constants.BallColors)Int32.Parse(paintbucketCharMap[i, j].ToString()),
                            spriteSheets.Paintbuckets));
                }
            }

            //Create Warps seperatly, because character map implies serial creation, which is not appropiate to create two warp partners
            foreach (Tuple<Point, Point> warpPair in warpPartnerList)
            {
                Warp[] warpPartner = Warp.createTwoWarpFields(
                    new Point(warpPair.Item1.X, warpPair.Item1.Y),
                    new Point(warpPair.Item2.X, warpPair.Item2.Y),
                    spriteSheets.Warps);
                this.TileMapObjectArray[warpPartner[0].Position.X, warpPartner[0].Position.Y] = warpPartner[0];
                this.TileMapObjectArray[warpPartner[1].Position.X, warpPartner[1].Position.Y] = warpPartner[1];
            }

            //Fill elementContainers (e.g. separators) if needed
            foreach (Tuple<Int32, Int32, XML_Layer.MapObjects, Int32> field in filledWithList)
            {
                // Filled entries must point at a cell that already holds an IElementContainer
                // (separator, paintbucket or warp); any other cell fails the cast.
                switch (field.Item3)
                {
                    case XML_Layer.MapObjects.Ball:
                        ((IElementContainer)this.TileMapObjectArray[field.Item1, field.Item2]).filledWith = new Ball(field.Item1, field.Item2,
                            (Constants.BallColors)field.Item4,
                            spriteSheets.Balls);
                        break;
                    case XML_Layer.MapObjects.Bomb:
                        ((IElementContainer)this.TileMapObjectArray[field.Item1, field.Item2]).filledWith = new Bomb(field.Item1, field.Item2,
                            (Constants.BombCountdown)field.Item4,
                            spriteSheets.Bomb);
                        break;
                }
            }
        }
        #endregion


        #region writing levels 

        /// <summary>
        /// Saves a level to an xml-file
        /// </summary>
        /// <param name="stream"></param>
        public void Save(Stream stream)
        {
            XML_LevelData data = new XML_LevelData();

            data.GameVersion = GameVersion;
            data.MapInfo = new XML_MapInfo(Title, Author);
            List<XML_Layer> listMapObject = new List<XML_Layer>();

            data.Map = new XML_Map(Width, Height, listMapObject);

            // Save reuses the load-time char maps and lists as scratch space, so calling Save
            // overwrites what Load had read.
            wallCharMap = new Char[this.Width, this.Height];
            ballCharMap = new Char[this.Width, this.Height];
            bombCharMap = new Char[this.Width, this.Height];
            paintbucketCharMap = new Char[this.Width, this.Height];
            separatorCharMap = new Char[this.Width, this.Height];

            FillCharArrayWithChar(wallCharMap, '-');
            FillCharArrayWithChar(ballCharMap, '-');
            FillCharArrayWithChar(bombCharMap, '-');
            FillCharArrayWithChar(paintbucketCharMap, '-');
            FillCharArrayWithChar(separatorCharMap, '-');

            filledWithList = new List<Tuple<Int32, Int32, XML_Layer.MapObjects, Int32>>();
            warpPartnerList = new List<Tuple<Point, Point>>();

            //bools to check, which layers are needed/unsed in xml-file
            Boolean useBomb = false;
            Boolean useSeparator = false;
            Boolean usePaintbucket = false;

            // Elements inside containers are not written to the char maps; they are saved only
            // through filledWithList below.
            for (int j = 0; j < this.Height; j++)
            {
                for (int i = 0; i < this.Width; i++)
                {

                    //Insert Elements into Charmaps
                    if (TileMapObjectArray[i, j] is Balls.MapObjects.Wall)
                        wallCharMap[i, j] = GetCharFromMapObjectValue(TileMapObjectArray, i, j);

                    if (TileMapObjectArray[i, j] is Balls.MapObjects.Ball)
                        ballCharMap[i, j] = GetCharFromMapObjectValue(TileMapObjectArray, i, j);

                    if (TileMapObjectArray[i, j] is Balls.MapObjects.Bomb)
                    {
                        bombCharMap[i, j] = GetCharFromMapObjectValue(TileMapObjectArray, i, j);
                        useBomb = true;
                    }

                    if (TileMapObjectArray[i, j] is Balls.MapObjects.Paintbucket)
                    {
                        paintbucketCharMap[i, j] = GetCharFromMapObjectValue(TileMapObjectArray, i, j);
                        usePaintbucket = true;
                    }

                    if (TileMapObjectArray[i, j] is Balls.MapObjects.Separator)
                    {
                        separatorCharMap[i, j] = GetCharFromMapObjectValue(TileMapObjectArray, i, j);
                        useSeparator = true;
                    }


                    // Filled Elements and saving them with filledWithList
                    if (TileMapObjectArray[i, j] is Balls.MapObjects.Interfaces.IElementContainer &&
                        ((Balls.MapObjects.Interfaces.IElementContainer)TileMapObjectArray[i, j]).isFilled == true)
                    {
                        // Ball
                        if (((Balls.MapObjects.Interfaces.IElementContainer)TileMapObjectArray[i, j]).filledWith is Ball)
                        {
                            filledWithList.Add(new Tuple<Int32, Int32, XML_Layer.MapObjects, Int32>(i, j, XML_Layer.MapObjects.Ball, (Int32)((Ball)((Balls.MapObjects.Interfaces.IElementContainer)TileMapObjectArray[i, j]).filledWith).Color));
                        }

                        //Bomb, couldn't contain anything else
                        if (((Balls.MapObjects.Interfaces.IElementContainer)TileMapObjectArray[i, j]).filledWith is Bomb)
                        {
                            filledWithList.Add(new Tuple<Int32, Int32, XML_Layer.MapObjects, Int32>(i, j, XML_Layer.MapObjects.Bomb, (Int32)((Bomb)((Balls.MapObjects.Interfaces.IElementContainer)TileMapObjectArray[i, j]).filledWith).BombCount));
                        }


                    }
                }
            }

            // The MapObject-Layer Wall is allways saved
            String[] layerString = GetStringArrayFromChar(wallCharMap, ",");
            data.Map.Layer.Add(new XML_Layer(XML_Layer.MapObjects.Wall));
            data.Map.Layer[data.Map.Layer.Count - 1].Map = layerString;

            // The MapObject-Layer Ball is allways saved
            layerString = GetStringArrayFromChar(ballCharMap, ",");
            data.Map.Layer.Add(new XML_Layer(XML_Layer.MapObjects.Ball));
            data.Map.Layer[data.Map.Layer.Count - 1].Map = layerString;

            // The MapObject-Layer Bomb is saved, if one was found
            if (useBomb)
            {
                layerString = GetStringArrayFromChar(bombCharMap, ",");
                data.Map.Layer.Add(new XML_Layer(XML_Layer.MapObjects.Bomb));
                data.Map.Layer[data.Map.Layer.Count - 1].Map = layerString;
            }

            // The MapObject-Layer Paintbucket is saved, if one was found
            if (usePaintbucket)
            {
                layerString = GetStringArrayFromChar(paintbucketCharMap, ",");
                data.Map.Layer.Add(new XML_Layer(XML_Layer.MapObjects.Paintbucket));
                data.Map.Layer[data.Map.Layer.Count - 1].Map = layerString;
            }

            // The MapObject-Layer Separator is saved, if one was found
            if (useSeparator)
            {
                layerString = GetStringArrayFromChar(separatorCharMap, ",");
                data.Map.Layer.Add(new XML_Layer(XML_Layer.MapObjects.Separator));
                data.Map.Layer[data.Map.Layer.Count - 1].Map = layerString;
            }

            //The MapObject-Layer Warp is saved, if a warp pair was found
            warpPartnerList = GetWarpPartner(TileMapObjectArray);

            if (warpPartnerList.Count != 0)
            {
                data.Map.Layer.Add(new XML_Layer(XML_Layer.MapObjects.Warp));
                data.Map.Layer[data.Map.Layer.Count - 1].WarpPartner = new List<XML_WarpPartner>();
                foreach (Tuple<Point, Point> warpPartner in warpPartnerList)
                {
                    data.Map.Layer[data.Map.Layer.Count - 1].WarpPartner.Add(new XML_WarpPartner(warpPartner.Item1.X, warpPartner.Item1.Y, warpPartner.Item2.X, warpPartner.Item2.Y));
                }
            }

            //<FilledWith> - X  Y  MapObject  Value will be set in the very attribute "data.Map.FilledWith" only if a filledWithList.Count != 0
            //This filledWithList may contain Tuples of strings from Separator and Warps (which both might be filled)
            if (filledWithList.Count != 0)
            {
                data.Map.FilledWith = new List<XML_FilledWith>();
                foreach (Tuple<Int32, Int32, XML_Layer.MapObjects, Int32> filledWith in filledWithList)
                {
                    data.Map.FilledWith.Add(new XML_FilledWith(filledWith.Item1, filledWith.Item2, filledWith.Item3, filledWith.Item4));
                }
            }


            XmlSerializer serializer = new XmlSerializer(typeof(XML_LevelData));

            serializer.Serialize(stream, data);
        }

        /// <summary>
        /// Gets a char from a MapObject value
        /// </summary>
        /// <param name="array"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private Char GetCharFromMapObjectValue(IElement[,] array, Int32 x, Int32 y)
        {
            // Starts at -1 for cells matching none of the types; ToString gives "-1", two
            // characters, and Convert.ToChar throws, so only wall, ball, bomb, paintbucket and
            // separator cells may be passed.
            Int32 values = -1;

            if (this.TileMapObjectArray[x, y] is Wall)
                values = (Int32)((Wall)array[x, y]).WallAction;

            if (this.TileMapObjectArray[x, y] is Ball)
                values = (Int32)((Ball)array[x, y]).Color;

            if (this.TileMapObjectArray[x, y] is Bomb)
                values = (Int32)((Bomb)array[x, y]).BombCount;

            if (this.TileMapObjectArray[x, y] is Paintbucket)
                values = (Int32)((Paintbucket)array[x, y]).Color;

            if (array[x, y] is Separator)
                values = (Int32)((Separator)array[x, y]).Color;

            // Enum values must be 0 to 9: for example Color 3 gives "3" and the char '3', while a
            // value of 10 gives "10" and throws.
            return Convert.ToChar(values.ToString());
        }

        /// <summary>
        /// Gets an String[] from a char[,] array. The String has the given seperator between the elements
        /// </summary>
        /// <param name="array"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        private String[] GetStringArrayFromChar(char[,] array, String separator)
        {
            // One string per row; for a width of 3, the row '1','-','2' becomes "1,-,2".
            String[] values = new String[array.GetLength(1)];

            Int32 width = this.Width;
            Int32 height = this.Height;

            for (int y = 0; y < height; y++)
            {
                String line = string.Empty;

                for (int x = 0; x < width; x++)
                {
                    if (x != width - 1)
                        line += array[x, y].ToString() + separator;
                    else
                        line += array[x, y];
                }

                values[y] = line;
            }

            return values;
        }

        #endregion


        #region WallEvent

        /// <summary>
        /// Stores a copy of Tilemap in UndoRedo variable, moves the element with the ballsGameLogic
        /// </summary>
        /// <param name="position"></param>
        public void Wall_Clicked(Point position)
        {

            // Clicks are ignored while a solution replays or any animation is still running, so a
            // move never starts on top of an unfinished one.
            if (!solutionIsPlaying && !elementsAreStillMoving())
            {
                //Will be inserted BEFORE gameLogic, because function is used to store tilemap before move is made
                UndoRedo.Add(CreateCopyOfTileMapArray());

                // The move is counted and recorded before the game logic runs, because a click
                // that ends the level raises LevelGameOver inside it.
                Player.Moves += 1;

                // Add in Solution
                solution.Moves.Add(new PlayerSolutionDataPoint(position.X, position.Y));

                ballsGameLogic.WallClicked(position);

            }
        }

        /// <summary>
        /// Starts playing of solution. 
        /// </summary>
        /// <param name="solution"></param>
        public void PlaySolution(PlayerSolutionData solution)
        {
            // Each replay starts at the first move.
            this.stepInSolution = 0;
            this.solutionIsPlaying = true;
            this.solution = solution;
        }

        /// <summary>
        /// Does the next step in a playerSolution in solution-class
        /// </summary>
        private void DoNextStepOfSolution()
        {
            if (!elementsAreStillMoving())
            {
                //Will be inserted BEFORE gameLogic, because function is used to store tilemap before move is made
                UndoRedo.Add(CreateCopyOfTileMapArray());

                Player.Moves += 1;

                // Each replayed move is fed through the same game logic as a click, one move per
                // idle frame.
                ballsGameLogic.WallClicked(new Point(
                    solution.Moves[stepInSolution].x,
                    solution.Moves[stepInSolution].y));


                // Stops after the last recorded move; an empty Moves list would fail on the index
                // above.
                if (stepInSolution < solution.Moves.Count - 1)
                    stepInSolution++;
                else
                    this.solutionIsPlaying = false;
            }
        }

        #endregion


        #region undo redo

        /// <summary>
        /// Makes a copy of TileMapArray
        /// </summary>
        /// <returns></returns>
        public IElement[,] CreateCopyOfTileMapArray()
        {
            // The copy is built from new objects only, so later moves on the live board never
            // change a stored undo state.
            IElement[,] copyOfTileMapArray = new IElement[Width, Height];

            for (int i = 0; i < this.Width; i++)
                for (int j = 0; j < this.Height; j++)
                    copyOfTileMapArray[i, j] = new Empty(i, j);


            //Copy warpPair and put warp into now empty arrays
            List<Tuple<Point, Point>> warpPartnerArray = GetWarpPartner(this.TileMapObjectArray);

            foreach (Tuple<Point, Point> warpPair in warpPartnerArray)
            {
                // New warp pairs are made first so their partner links point to each other inside
                // the copy, not to the live board.
                Warp[] warpPartner = Warp.createTwoWarpFields(
                    new Point(warpPair.Item1.X, warpPair.Item1.Y),
                    new Point(warpPair.Item2.X, warpPair.Item2.Y),
                    spriteSheets.Warps);
                copyOfTileMapArray[warpPartner[0].Position.X, warpPartner[0].Position.Y] = warpPartner[0];
                copyOfTileMapArray[warpPartner[1].Position.X, warpPartner[1].Position.Y] = warpPartner[1];
            }

            //First: Copy all elements that were not created through array into array (walls, separator, paintbuckets (they are not in array but filled into seperator),...)
            for (int i = 0; i < this.Width; i++)
            {
                for (int j = 0; j < this.Height; j++)
                {
                    // other Elements, mind the order: first Moving, gets overwritten by balls
                    if (TileMapObjectArray[i, j] is Wall)
                        copyOfTileMapArray[i, j] = new Wall(this.TileMapObjectArray[i, j].Position,
                            ((Wall)this.TileMapObjectArray[i, j]).WallAction,
                            spriteSheets.Walls);
                    // Balls
                    if (TileMapObjectArray[i, j] is Ball)
                        copyOfTileMapArray[i, j] = new Ball(this.TileMapObjectArray[i, j].Position,
                            ((Ball)this.TileMapObjectArray[i, j]).Color,
                            spriteSheets.Balls);
                    // Bombs
                    if (TileMapObjectArray[i, j] is Bomb)
                        copyOfTileMapArray[i, j] = new Bomb(this.TileMapObjectArray[i, j].Position,
                            ((Bomb)this.TileMapObjectArray[i, j]).BombCount,
                            spriteSheets.Bomb);

                    // Separator (will be filled with objects after)
                    if (TileMapObjectArray[i, j] is Separator)
                    {
                        copyOfTileMapArray[i, j] = new Separator(this.TileMapObjectArray[i, j].Position,
                            ((Separator)this.TileMapObjectArray[i, j]).Color,
                            spriteSheets.Separators);

                        // if Separator is filled
                        if (((Balls.MapObjects.Interfaces.IElementContainer)this.TileMapObjectArray[i, j]).isFilled)
                        {
                            IElement tmpElement = ((Balls.MapObjects.Interfaces.IElementContainer)this.TileMapObjectArray[i, j]).filledWith;
                            // Ball
                            if (tmpElement is Ball)
                                ((Separator)copyOfTileMapArray[i, j]).filledWith = new Ball(copyOfTileMapArray[i, j].Position,
                                    ((Ball)tmpElement).Color,
                                    spriteSheets.Balls);

                            // Bomb
                            if (tmpElement is Bomb)
                                ((Separator)copyOfTileMapArray[i, j]).filledWith = new Bomb(copyOfTileMapArray[i, j].Position,
                                    ((Bomb)tmpElement).BombCount,
                                    spriteSheets.Bomb);
                        }
                    }

                    // Paintbucket
                    if (TileMapObjectArray[i, j] is Paintbucket)
                    {
                        copyOfTileMapArray[i, j] = new Paintbucket(this.TileMapObjectArray[i, j].Position,
                            ((Paintbucket)this.TileMapObjectArray[i, j]).Color,
                            spriteSheets.Paintbuckets);

                        // if paintbucket is filled
                        if (((Balls.MapObjects.Interfaces.IElementContainer)this.TileMapObjectArray[i, j]).isFilled)
                        {
                            IElement tmpElement = ((Balls.MapObjects.Interfaces.IElementContainer)this.TileMapObjectArray[i, j]).filledWith;
                            // Ball
                            if (tmpElement is Ball)
                                ((Paintbucket)copyOfTileMapArray[i, j]).filledWith = new Ball(copyOfTileMapArray[i, j].Position,
                                    ((Ball)tmpElement).Color,
                                    spriteSheets.Balls);

                            // Bomb
                            if (tmpElement is Bomb)
                                ((Paintbucket)copyOfTileMapArray[i, j]).filledWith = new Bomb(copyOfTileMapArray[i, j].Position,
                                    ((Bomb)tmpElement).BombCount,
                                    spriteSheets.Bomb);
                        }
                    }

                    // Warp, warps will be created on top
                    if (TileMapObjectArray[i, j] is Warp)
                    {
                        // Warp cells were already created above; only their contents are copied
                        // here.
                        if (((Balls.MapObjects.Interfaces.IElementContainer)this.TileMapObjectArray[i, j]).isFilled)
                        {
                            IElement tmpElement = ((Balls.MapObjects.Interfaces.IElementContainer)this.TileMapObjectArray[i, j]).filledWith;

                            // Ball
                            if (tmpElement is Ball)
                                ((Warp)copyOfTileMapArray[i, j]).filledWith = new Ball(copyOfTileMapArray[i, j].Position,
                                    ((Ball)tmpElement).Color,
                                    spriteSheets.Balls);

                            // Bomb
                            if (tmpElement is Bomb)
                                ((Warp)copyOfTileMapArray[i, j]).filledWith = new Bomb(copyOfTileMapArray[i, j].Position,
                                    ((Bomb)tmpElement).BombCount,
                                    spriteSheets.Bomb);
                        }
                    }
                }
            }
            return copyOfTileMapArray;
        }

        /// <summary>
        /// Gets warp partner of a TileMapObjectArray
        /// </summary>
        /// <param name="array"></param>
        /// <returns>List with Tuples of Points. Each Tuple is a warp partner</returns>
        private List<Tuple<Point, Point>> GetWarpPartner(IElement[,] array)
        {
            List<Tuple<Point, Point>> wpl = new List<Tuple<Point, Point>>();

            for (int i = 0; i < this.Width; i++)
            {
                for (int j = 0; j < this.Height; j++)
                {
                    if (array[i, j] is Warp)
                    {
                        Point p1 = new Point(i, j);
                        Point p2 = ((Warp)array[i, j]).warpPartner.Position;
                        Tuple<Point, Point> tP1 = new Tuple<Point, Point>(p1, p2);
                        Tuple<Point, Point> tP2 = new Tuple<Point, Point>(p2, p1);

                        // Each pair is found twice (from either end); both orders are checked so
                        // the pair is kept once.
                        if (!wpl.Contains(tP1) && !wpl.Contains(tP2))
                            wpl.Add(tP1);
                    }
                }
            }

            return wpl;
        }

        /// <summary>
        /// Undos last move, if possible
        /// </summary>
        public void DoUndo()
        {
            // Anfang
            // While elements still move, the move's queued removals are not yet applied, so
            // undo does nothing until they are.
            if (UndoRedo.UndoCount > 0 && !elementsAreStillMoving())
            {
                // Undo
                this.TileMapObjectArray = this.UndoRedo.UndoOut();
                // Undo also lowers the move count, keeping it equal to the number of moves still
                // recorded.
                this.Player.Moves -= 1;

                //Balls can be orientated towards standard map dimensions
                for (int i = 0; i <= this.TileMapObjectArray.GetLength(0) - 1; i++)
                    for (int j = 0; j <= this.TileMapObjectArray.GetLength(1) - 1; j++)
                        if (TileMapObjectArray[i, j] is Ball)
                        {
                            SpriteLibrary.Sprite tmpBall = (SpriteLibrary.Sprite)TileMapObjectArray[i, j];
                            IElement tmpMapObject = TileMapObjectArray[i, j];
                            tmpBall.AbsolutePosition = new Vector2(
                                tmpMapObject.Position.X * Constants.StandardDimension.X + Constants.Offset.X,
                                tmpMapObject.Position.Y * Constants.StandardDimension.Y + Constants.Offset.Y);
                        }

                //EventHandler
                for (int i = 0; i < this.Height; i++)
                {
                    for (int j = 0; j < this.Width; j++)
                    {
                        // EventHandler
                        IElement element = this.TileMapObjectArray[j, i];
                        if (element is Balls.MapObjects.Wall)
                        {
                            Balls.MapObjects.Wall wall = (Balls.MapObjects.Wall)element;
                            wall.WallClicked += Wall_Clicked;
                        }
                    }
                }

                //REmoves the last move from the player solution
                solution.Moves.RemoveAt(solution.Moves.Count - 1);
            }
            // Ende
        }

        #endregion


        #region Update
        /// <summary>
        /// Updates the player, the animations and a solution that is being played
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Player.Update(gameTime);
            // Refreshed each frame so the UI can enable or disable its undo control.
            this.UndoIsPossible = (this.UndoRedo.UndoCount > 0);

            for (int i = 0; i < tempAnimatedSprites.Count; i++)
                tempAnimatedSprites[i].Update(gameTime);

            if (Constants.Animate)
            {
                for (int i = 0; i < tempMovingSprites.Count; i++)
                    tempMovingSprites[i].Update(gameTime);

                Boolean stillMoving = elementsAreStillMoving();

                // Fires on every Update in which nothing is moving, not just once per move, so
                // handlers of elementsWereMoved must tolerate being called repeatedly while the
                // board is idle.
                if (!stillMoving && elementsWereMoved != null)
                    elementsWereMoved();

            }

            // Replay moves are taken from Update; DoNextStepOfSolution itself waits until no
            // element is moving.
            if (solutionIsPlaying)
                DoNextStepOfSolution();
        }

        //Event for doing additional function after each elements have been moved

        public delegate void elementsWereMovedEventHandler();
        public event elementsWereMovedEventHandler elementsWereMoved;

        /// <summary>
        /// Calculates if any elements are still moving, because animation goes before any functions happen, especially check for
        /// victory after every movement.
        /// </summary>
        /// <returns></returns>
        private Boolean elementsAreStillMoving()
        {
            //Checks elements and elementContainers
            for (int i = 0; i <= this.Width - 1; i++)
                for (int j = 0; j <= this.Height - 1; j++)
                    if (TileMapObjectArray[i, j] is MovingSprite)
                    {
                        MovingSprite tmpMovingSprite = (MovingSprite)TileMapObjectArray[i, j];
                        if (tmpMovingSprite.IsMoving == true)
                            return true;
                    }
                    else if (TileMapObjectArray[i, j] is IElementContainer && ((IElementContainer)TileMapObjectArray[i, j]).isFilled)
                    {
                        // The filled element is cast straight to MovingSprite, so every element a
                        // container can hold must derive from MovingSprite or this check throws
                        // while the board is scanned.
                        MovingSprite tmpMovingSprite = (MovingSprite)((IElementContainer)TileMapObjectArray[i, j]).filledWith;
                        if (tmpMovingSprite.IsMoving == true)
                            return true;
                    }


            //Checks tempMovingSprites
            for (int i = 0; i < tempMovingSprites.Count; i++)
            {
                // Removing at i without stepping back skips the next entry; that sprite is only
                // looked at on a later call, so finished temporary sprites can linger one extra
                // check.
                if (tempMovingSprites[i].IsMoving == true || tempMovingSprites[i].IsAnimating)
                    return true;
                else
                    tempMovingSprites.RemoveAt(i);
            }

            //Checks tempAnimatedSprites
            for (int i = 0; i < tempAnimatedSprites.Count; i++)
            {
                // Same pattern as above: after RemoveAt the following animated sprite is skipped
                // until the next call.
                if (tempAnimatedSprites[i].Animating)
                    return true;
                else
                    tempAnimatedSprites.RemoveAt(i);
            }

            return false;
        }

        private void DoAfterEveryMove()
        {
            //Checks if an element is still on an warp 
            elementRemainsAfterMovementOnWarp.Clear();
            for (int i = 0; i <= this.Width - 1; i++)
                for (int j = 0; j <= this.Height - 1; j++)
                    if (TileMapObjectArray[i, j] is Warp && (((Warp)TileMapObjectArray[i, j]).isFilled))
                    {
                        // DoAfterEveryMove runs on every idle frame and rebuilds the list, so each
                        // filled warp is listed once.
                        elementRemainsAfterMovementOnWarp.Add(new Point(i, j));
                    }
        }

        #endregion


        #region Draw level

        /// <summary>
        /// Draws the temporary sprites and the tilemap
        /// </summary>
        /// <param name="batch"></param>
        public override void Draw(SpriteBatch batch)
        {

            //MovingSprites will be drawen on top of the tilemap, because there is no other way for it to separate them from the standing sprites
            if (Constants.Animate)
            {
                for (int i = 0; i < tempMovingSprites.Count; i++)
                    tempMovingSprites[i].Draw(batch, 0f);
            }

            for (int i = 0; i < tempAnimatedSprites.Count; i++)
                tempAnimatedSprites[i].Draw(batch, 0f);


            // Rest
            base.Draw(batch);

        }
        #endregion


        #region level events

        /// <summary>
        /// Event that is called, when to balls swap positions (e.g. two balls collide and move away from each other)
        /// </summary>
        /// <param name="elementMovedFrom"></param>
        /// <param name="elementMovedTo"></param>
        private void swappingElement(Point elementMovedFrom, Point elementMovedTo)
        {
            if (Constants.Animate)
            {
                if (TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y] is MovingSprite)
                {
                    //Create an extra Sprite so the bombs aren't gone after the balls are moved away from each other
                    if (TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y] is Bomb)
                    {
                        Bomb tmpBomb = (Bomb)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y];
                        Bomb tmpInterim = new Bomb(elementMovedFrom, tmpBomb.BombCount, spriteSheets.Bomb);
                        this.tempMovingSprites.Add(tmpInterim);

                        tmpInterim.Move(elementMovedFrom, elementMovedTo, MovingSprite.Effect.FadeOut);
                    }

                    // Runs for bombs too: the real bomb moves while the interim copy fades, giving
                    // the look of two objects passing each other.
                    MovingSprite tmpElement = (MovingSprite)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y];
                    tmpElement.Move(elementMovedFrom, elementMovedTo);
                }
                else
                {
                    //Create an extra Sprite so the bombs aren't gone after the balls are moved away from each other
                    if (TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y] is IElementContainer && ((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).isFilled)
                    {
                        if (((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).filledWith is Bomb)
                        {
                            Bomb tmpBomb = (Bomb)((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).filledWith;
                            Bomb tmpInterim = new Bomb(elementMovedFrom, tmpBomb.BombCount, spriteSheets.Bomb);
                            this.tempMovingSprites.Add(tmpInterim);

                            tmpInterim.Move(elementMovedFrom, elementMovedTo, MovingSprite.Effect.FadeOut);
                        }

                        MovingSprite tmpIElementContainer = (MovingSprite)((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).filledWith;
                        tmpIElementContainer.Move(elementMovedFrom, elementMovedTo);
                    }
                }
            }
        }

        /// <summary>
        /// Event that is called, when an element moves towards a warp
        /// </summary>
        /// <param name="warpPosition"></param>
        /// <param name="elementMovedFrom"></param>
        private void warpIn(Point warpPosition, Point elementMovedFrom)
        {
            if (Constants.Animate)
            {
                // The element has already been placed into the partner warp by the game logic, so
                // the real sprite is read from the partner and a temporary copy animates the trip
                // into this warp.
                IElement element = ((Warp)TileMapObjectArray[warpPosition.X, warpPosition.Y]).warpPartner.filledWith;

                if (element is Ball)
                {
                    Ball newBall = new Ball(elementMovedFrom, ((Ball)element).Color, spriteSheets.Balls);
                    tempMovingSprites.Add(newBall);
                    newBall.Move(elementMovedFrom, warpPosition, MovingSprite.Effect.Disappear);
                }
                else if (element is Bomb)
                {
                    Bomb newBomb = new Bomb(elementMovedFrom, ((Bomb)element).BombCount, spriteSheets.Bomb);
                    tempMovingSprites.Add(newBomb);
                    newBomb.Move(elementMovedFrom, warpPosition, MovingSprite.Effect.Disappear);
                }


                ((MovingSprite)element).Scale = 0f;
                ((MovingSprite)element).Animate(MovingSprite.Effect.Appear);
                ((MovingSprite)element).AbsolutePosition = ((MovingSprite)element).GetAbsolutePositionFromTileMapPosition(((Warp)TileMapObjectArray[warpPosition.X, warpPosition.Y]).warpPartner.Position);
            }

            if (Constants.PlaySounds)
                sounds.WarpIn.Play();
        }

        /// <summary>
        /// Event that is called, when an element leaves a warp
        /// </summary>
        /// <param name="warpPosition"></param>
        /// <param name="elementMovedTo"></param>
        private void warpOut(Point warpPosition, Point elementMovedTo)
        {
            if (Constants.Animate)
            {
                if (TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y] is MovingSprite)
                {
                    MovingSprite element = (MovingSprite)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y];

                    // Reorientation as preliminary: For now, in the last step of the animation the sprite is always moved to the position of
                    // the tilemap. This has to be changed when the animations are more various. At the moment is no real flaw or bug, but
                    // if more animations, like shrinking or fading, are implemented, new problems or bugs can be created 
                    element.AbsolutePosition = element.GetAbsolutePositionFromTileMapPosition(warpPosition);

                    // An element that was already sitting on the warp before this move is not
                    // grown from scale zero; only an element that just arrived through the partner
                    // warp gets the Appear effect.
                    if (!elementRemainsAfterMovementOnWarp.Contains(warpPosition))
                    {
                        element.Scale = 0;
                        element.Move(warpPosition, elementMovedTo, MovingSprite.Effect.Appear);
                    }
                    else
                    {
                        //Create an extra Sprite so the bombs aren't gone after the balls are moved away from each other
                        if (TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y] is Bomb)
                        {
                            Bomb tmpBomb = (Bomb)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y];
                            Bomb tmpInterim = new Bomb(warpPosition, tmpBomb.BombCount, spriteSheets.Bomb);
                            this.tempMovingSprites.Add(tmpInterim);

                            tmpInterim.Move(warpPosition, elementMovedTo, MovingSprite.Effect.FadeOut);
                        }

                        element.Move(warpPosition, elementMovedTo, MovingSprite.Effect.None);
                        elementRemainsAfterMovementOnWarp.Remove(warpPosition);
                    }

                }
                else
                {
                    if (TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y] is IElementContainer && ((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).isFilled)
                    {
                        MovingSprite element = (MovingSprite)((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).filledWith;

                        // Reorientation as preliminary: For now, in the last step of the animation the sprite is always moved to the position of
                        // the tilemap. This has to be changed when the animations are more various. At the moment is no real flaw or bug, but
                        // if more animations, like shrinking or fading, are implemented, new problems or bugs can be created 
                        element.AbsolutePosition = element.GetAbsolutePositionFromTileMapPosition(warpPosition);

                        if (!elementRemainsAfterMovementOnWarp.Contains(warpPosition))
                        {
                            element.Scale = 0;
                            element.Move(warpPosition, elementMovedTo, MovingSprite.Effect.Appear);
                        }
                        else
                        {
                            //Create an extra Sprite so the bombs aren't gone after the balls are moved away from each other
                            if (((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).filledWith is Bomb)
                            {
                                Bomb tmpBomb = (Bomb)((IElementContainer)TileMapObjectArray[elementMovedTo.X, elementMovedTo.Y]).filledWith;
                                Bomb tmpInterim = new Bomb(warpPosition, tmpBomb.BombCount, spriteSheets.Bomb);
                                this.tempMovingSprites.Add(tmpInterim);

                                tmpInterim.Move(warpPosition, elementMovedTo, MovingSprite.Effect.FadeOut);
                            }

                            element.Move(warpPosition, elementMovedTo);
                            elementRemainsAfterMovementOnWarp.Remove(warpPosition);
                        }
                    }
                }
            }

            if (Constants.PlaySounds)
                sounds.WarpOut.Play();
        }

        /// <summary>
        /// Event that is called, when an element moves towards a paint bucket
        /// </summary>
        /// <param name="paintbucketPosition"></param>
        /// <param name="elementMovedFrom"></param>
        private void paintbucketIn(Point paintbucketPosition, Point elementMovedFrom)
        {
            // Entering a paint bucket animates exactly like a swap into the bucket's tile.
            swappingElement(elementMovedFrom, paintbucketPosition);
        }

        /// <summary>
        /// Event that is called, when a balls color is changed
        /// </summary>
        /// <param name="ballPosition"></param>
        /// <param name="paintbucketPosition"></param>
        /// <param name="previousColor"></param>
        /// <param name="newColor"></param>
        private void paintBall(Point ballPosition, Point paintbucketPosition,
            Constants.BallColors previousColor, Constants.BallColors newColor)
        {
            if (Constants.Animate)
            {
                // A copy in the old colour fades out over the ball, so the colour change is seen
                // as a blend rather than a jump.
                Ball newBall = new Ball(ballPosition, previousColor, spriteSheets.Balls);
                tempMovingSprites.Add(newBall);
                newBall.Move(ballPosition, paintbucketPosition, MovingSprite.Effect.FadeOut);
            }

            if (Constants.PlaySounds)
                sounds.Spray.Play();
        }

        /// <summary>
        /// Event that is called, when an element leaves a paint bucket
        /// </summary>
        /// <param name="paintbucketPosition"></param>
        /// <param name="elementMovedTo"></param>
        private void paintbucketOut(Point paintbucketPosition, Point elementMovedTo)
        {
            // Leaving a paint bucket animates as a swap out of the bucket's tile.
            swappingElement(paintbucketPosition, elementMovedTo);
        }

        /// <summary>
        /// Event that is called, when an element moves towards a separator
        /// </summary>
        /// <param name="separatorPosition"></param>
        /// <param name="elementMovedFrom"></param>
        private void separatorIn(Point separatorPosition, Point elementMovedFrom)
        {
            // Entering a separator animates as a swap into its tile.
            swappingElement(elementMovedFrom, separatorPosition);
        }

        /// <summary>
        /// Event that is called, when an element leaves a separator
        /// </summary>
        /// <param name="separatorPosition"></param>
        /// <param name="elementMovedTo"></param>
        private void separatorOut(Point separatorPosition, Point elementMovedTo)
        {
            // Leaving a separator animates as a swap out of its tile.
            swappingElement(separatorPosition, elementMovedTo);
        }

        /// <summary>
        /// Event that is called, when a bomb gets to zero
        /// </summary>
        /// <param name="points"></param>
        private void bombExplodes(List<Point> points)
        {
            if (Constants.Animate)
                for (int i = 0; i < points.Count; i++)
                {
                    // One explosion per affected point; 0.02f is passed as the frame timing and
                    // false as the last AnimatedSprite option.
                    AnimatedSprite tmpExplosion = new AnimatedSprite(spriteSheets.Explosion, explosionAnimationSprites, points[i], 0.02f, false);
                    tmpExplosion.Scale = 1.2f;
                    tmpExplosion.StartAnimation();

                    tempAnimatedSprites.Add(tmpExplosion);
                }

            if (Constants.PlaySounds)
                sounds.Bomb.Play();
        }

        /// <summary>
        /// Event that is called, when one or more balls are exploded by a bomb
        /// </summary>
        /// <param name="points"></param>
        /// <param name="ballColor"></param>
        private void valueBalls(List<Point> points, Constants.BallColors ballColor)
        {
            if (Constants.PlaySounds)
                sounds.Blob.Play();

            if (Constants.Animate)
                for (int i = 0; i < points.Count; i++)
                {
                    // Each scored ball is shown by a temporary copy that fades out, since the real
                    // ball is already removed from the board.
                    Ball tmpBall = new Ball(points[i], ballColor, spriteSheets.Balls);
                    tempMovingSprites.Add(tmpBall);

                    tmpBall.Animate(MovingSprite.Effect.FadeOut);
                }
        }

        public delegate void LevelGameOverEventHandler(Player player);
        public event LevelGameOverEventHandler LevelGameOver;

        /// <summary>
        /// Event that is called, when the level is completed
        /// </summary>
        private void GameOver()
        {
            // Raised only when a handler is attached; the Player carries the move count for the
            // result.
            if (this.LevelGameOver != null)
                LevelGameOver(Player);
        }
        #endregion
    }
}
