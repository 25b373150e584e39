using System;
using System.Linq;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;

using SpriteSheetRuntime;
using SpriteLibrary;

using GameStateManagement;

using Balls.Content;
using Balls.UI.Label;
using Balls.UI.Toolbar;
using Balls.GameStateManagement.Screens;
using Balls.MapObjects;
using Separator = Balls.UI.Toolbar.Separator;

namespace Balls.GameStateManagement.Screens
{
    /// <summary>
    /// Diese Klasse zeigt den Gameplay-Bildschirm.
    /// Sie ist zuständig für das Erstellen der UI-Elemente, sowie für das 
    /// Handling verschiedener Ereignisse.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields

        InputAction pauseAction;

        ContentManagerSpriteSheet content;
        float pauseAlpha;

        // Texturen
        Texture2D backgroundTexture;
        Texture2D gradientBorderTopTexture;
        Texture2D selectionTexture;

        SpriteSheets spriteSheets;
        SoundEffects sounds;
        Songs songs;

        SpriteFont gameFont;

        // Labels
        Moves labelMoves;
        Time labelTime;
        TitleAuthor labelTitleAuthor;

        // Elemente der Toolbar
        Toolbar toolbar;
        ToolbarButton previousButton;
        ToolbarButton nextButton;
        ToolbarButton undoButton;
        ToolbarButton restartButton;
        ToolbarButton solutionButton;
        ToolbarButton menuButton;
        Separator sep1;
        Separator sep2;
        Separator sep3;
       
        // Das aktuell geladene Level
        LevelCollection levelCollection;
        Level level;

        int levelIndex;                 // Index des aktuellen Levels
        int levelsCount;                // Anzahl der Level der Levelmap

        bool solutionWasPlayed;     // Zeigt an, ob das Level mit dem Lösungsweg abgespielt wurde.

        int toolbarTopHeight;           // Höhe der oberen Toolbar in Pixel
        int toolbarBottomHeight;        // Höhe der unteren Toolbar in Pixel

        string levelCollectionFileName;  // Name der abgespielten Levelmap (mit Erweiterung)

        /// <summary>
        /// Repräsentiert die Kamera, von der aus auf das aktuelle Level geschaut wird.
        /// </summary>
        Camera2d camera;

        Matrix oldMatrix;                    // Vorherige TransformationsMatrix

        bool tutorialMessageBoxWasShown;               // Zeigt ob die TutorialMessageBox schon gezeigt wurde
        bool lastLevelOfCollectionMessageBoxWasShown;  // Zeigt ob die LastLevelOfCollectionMessageBox schon gezeigt wurde

        // Ist die Position, wo man auf einen Ball in dem Level tippte (screen-Koordinaten).
        // Ball wird dann das erste mal ausgewählt, wenn man mit dem Finger die x- oder y-Toleranz überschreitet.
        Point selectionPosition;
        #endregion
        #region Initialization
        /// <summary>
        /// Konstruktor. Benutzt diesen Konstruktor bei Stage der sein Level selbst
        /// erstellen möchte.
        /// </summary>
        public GameplayScreen()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(1.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
            SetInputActions();
        }

        /// <summary>
        /// Konstruktor. Erstellt eine Instanz des GameplayScreens mit dem übergebenem
        /// Levelmap.
        /// </summary>
        /// <param name="levelCollectionFileName">
        ///  Dateiname (mit Erweiterung), der Levelmap im Ordner "Content\Level".
        /// </param>
        public GameplayScreen(string levelCollectionFileName)
            : this(levelCollectionFileName, 0)
        {

        }
        public GameplayScreen(string levelCollectionFileName, int index)
            :this()
        {
            this.levelCollectionFileName = levelCollectionFileName;
            this.levelIndex = index;
            SetInputActions();
        }
        private void SetInputActions()
        {
            // The final true limits the action to new presses, so holding Back or Escape does not
            // add a pause screen on every update.
            pauseAction = new InputAction(new Buttons[] {Buttons.Back,Buttons.Start},new Keys[] { Keys.Escape}, true);

            // Only these gesture types reach HandleTouchInput; a newly handled gesture must also
            // be enabled here.
            EnabledGestures = GestureType.Tap | GestureType.HorizontalDrag | GestureType.Pinch;
        }
        /// <summary>
        /// Erstellt die Content-Objekt (Schriften, Texturen) und initialisiert das 
        /// aktuell geladene Level.
        /// </summary>
        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            // Create a spritesheet content manager to load sprite sheets.
            if (content == null)
            {
                content = new ContentManagerSpriteSheet(ScreenManager.Game.Services, "Content");
            }
            spriteSheets = new SpriteSheets(content);

            // Texturen
            this.backgroundTexture = content.Load<Texture2D>("Background");
            gradientBorderTopTexture = content.Load<Texture2D>("UI\\BorderTop");
            selectionTexture = content.Load<Texture2D>("Selection");

            //Font
            gameFont = content.Load<SpriteFont>("UI\\gamefont");

            // Sounds und Songs laden
            sounds = new SoundEffects(content);
            songs = new Songs(content);

            // Die Dicke der oberen Toolbar (relativ zum ScreenManager)
            toolbarTopHeight = ScreenManager.GraphicsDevice.Viewport.Height / 12;
            // Die Dicke der unteren Toolbar (relativ zum ScreenManager)
            toolbarBottomHeight = ScreenManager.GraphicsDevice.Viewport.Height / 5;

            CreateToolbar(content);

            // Dudel Dudel
            if (Constants.PlayMusic)
            {
                songs.Shuffle();
                songs.Play();
            }

            // Initialisiert das Level
            if (Constants.TestMode)    // Im Testmodus wird direkt gespielt
            {
                // The level area starts below the top toolbar and is as high as the space between
                // both toolbars, e.g. 800 - 66 - 160 = 574 px.
                level = new Level(new Point(0,toolbarTopHeight), new Point(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height - toolbarTopHeight - toolbarBottomHeight),
                    this.spriteSheets, this.sounds, new Player("Ich"));
                levelsCount = 1;

                SetLabel();

                // Add Events
                AddEvents();
            }
            else
            {
                using (Stream stream = TitleContainer.OpenStream("Content\\Level\\" + levelCollectionFileName))
                {
                    levelCollection = new LevelCollection(stream);
                }

                // Lade Level
                LoadLevelFromLevelCollection();
            }

            // Resets the elapsed time counter.
            ScreenManager.Game.ResetElapsedTime();


            int width = ScreenManager.GraphicsDevice.Viewport.Width;
            int height = ScreenManager.GraphicsDevice.Viewport.Height - toolbarTopHeight - toolbarBottomHeight;

            // The camera centre is the middle of the level area, e.g. 480 x 574 gives (240, 287 +
            // 66) = (240, 353).
            camera = new Camera2d(new Vector2(width / 2, height / 2 + toolbarTopHeight),
                width, height, toolbarTopHeight, toolbarBottomHeight);
        }

        /// <summary>
        /// Lädt aus einem Levelmap das aktuelle Level ein (gekennzeichnet durch levelIndex)
        /// und setzt alle nötigen Flags und Labels auf die Anfangswerte.
        /// </summary>
        private void LoadLevelFromLevelCollection()
        {
            // Each call creates a new Level and Player, so moves and time start from zero;
            // levelIndex must lie between 0 and Levels.Count - 1.
            level = new Level(levelCollection.Data.Levels[levelIndex].LevelPath, new Point(0, toolbarTopHeight), new Point(
                ScreenManager.GraphicsDevice.Viewport.Width,
                ScreenManager.GraphicsDevice.Viewport.Height - toolbarTopHeight - toolbarBottomHeight
                ), spriteSheets, sounds, new Player("Ich"));
            levelsCount = levelCollection.Data.Levels.Count;
            
            this.solutionWasPlayed = false;

            // The zero matrix differs from the camera transformation, so the next
            // UpdateTransformationMatrixOfSprites pushes the camera matrix onto the sprites of the
            // newly created level.
            oldMatrix = new Matrix();

            lastLevelOfCollectionMessageBoxWasShown = false;

            tutorialMessageBoxWasShown = false;

            SetLabel();
            AddEvents();
        }
        private void SetLabel()
        {
            // Icons are 70 % of the top toolbar height and placed 20 % below its top edge, e.g.
            // 46.2 px at y = 13.2 for a 66 px toolbar.
            Vector2 size = new Vector2(toolbarTopHeight * 0.7f, toolbarTopHeight * 0.7f);

            this.labelMoves = new Moves(content.Load<Texture2D>("UI\\Emblems\\moves"), gameFont, new Vector2(10, toolbarTopHeight * 0.2f), level.Player, size);

            // Labels are laid out left to right, each one 20 px after the end of the previous one.
            this.labelTime = new Time(content.Load<Texture2D>("UI\\Emblems\\clock"), gameFont, new Vector2(labelMoves.Position.X + labelMoves.Size.X + 20, toolbarTopHeight * 0.2f), level.Player, size);

            this.labelTitleAuthor = new TitleAuthor(content.Load<Texture2D>("UI\\Emblems\\info"), gameFont, new Vector2(labelTime.Position.X + labelTime.Size.X + 20, toolbarTopHeight * 0.2f), level.Title, level.Author, size, false);
        }
        private void AddEvents()
        {
            // Fügt die Events hinzu
            this.level.LevelGameOver += new Level.LevelGameOverEventHandler(GameOver);
        }

        /// <summary>
        /// Erstellt alle Button-Sprite-Objekte und fügt sie der unteren Toolbar hinzu.
        /// </summary>
        /// <param name="content"></param>
        private void CreateToolbar(ContentManager content)
        {
            this.toolbar = new Toolbar(new Vector2(0, ScreenManager.GraphicsDevice.Viewport.Height - toolbarBottomHeight),
                new Vector2(ScreenManager.GraphicsDevice.Viewport.Width, toolbarBottomHeight),
                content.Load<Texture2D>("UI\\BorderBottom"),Toolbar.ButtonAlignments.Center);

            this.previousButton = new ToolbarButton(toolbar, content.Load<SpriteSheet>("UI\\Buttons"), "PreviousLevel", "PreviousLevel_hover", "PreviousLevel_pressed", "PreviousLevel_disabled");
            this.nextButton = new ToolbarButton(toolbar, content.Load<SpriteSheet>("UI\\Buttons"), "NextLevel", "NextLevel_hover", "NextLevel_pressed", "NextLevel_disabled");
            this.undoButton = new ToolbarButton(toolbar, content.Load<SpriteSheet>("UI\\Buttons"), "Undo", "Undo_hover", "Undo_pressed", "Undo_disabled");
            this.restartButton = new ToolbarButton(toolbar, content.Load<SpriteSheet>("UI\\Buttons"), "RestartLevel", "RestartLevel_hover", "RestartLevel_pressed", "RestartLevel_disabled");
            this.solutionButton = new ToolbarButton(toolbar, content.Load<SpriteSheet>("UI\\Buttons"), "Solution", "Solution_hover", "Solution_pressed", "Solution_disabled");
            this.menuButton = new ToolbarButton(toolbar, content.Load<SpriteSheet>("UI\\Buttons"), "Menu", "Menu_hover", "Menu_pressed", "Menu_disabled");
            this.sep1 = new Separator(20, toolbar);
            this.sep2 = new Separator(20, toolbar);
            this.sep3 = new Separator(20, toolbar);

            this.toolbar.AddToToolbar(menuButton);
            this.toolbar.AddToToolbar(sep1);
            this.toolbar.AddToToolbar(previousButton);
            this.toolbar.AddToToolbar(nextButton);
            this.toolbar.AddToToolbar(sep2);
            this.toolbar.AddToToolbar(undoButton);
            this.toolbar.AddToToolbar(restartButton);
            this.toolbar.AddToToolbar(sep3);
            this.toolbar.AddToToolbar(solutionButton);

            this.previousButton.ButtonMouseUp += new ButtonSprite.ButtonMouseUpEventHandler(previousButton_Clicked);
            this.nextButton.ButtonMouseUp += new ButtonSprite.ButtonMouseUpEventHandler(nextButton_Clicked);
            this.undoButton.ButtonMouseUp += new ButtonSprite.ButtonMouseUpEventHandler(undoButton_Clicked);
            this.restartButton.ButtonMouseUp += new ButtonSprite.ButtonMouseUpEventHandler(restartButton_Clicked);
            this.solutionButton.ButtonMouseUp += new ButtonSprite.ButtonMouseUpEventHandler(solutionButton_Clicked);
            this.menuButton.ButtonMouseUp += new ButtonSprite.ButtonMouseUpEventHandler(menuButton_Clicked);
        }

        /// <summary>
        /// Wird aufgerufen wenn der previousButton gedrückt wurde.
        /// Verringert den levelIndex und lädt das vorherige Level aus den Levelmap.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseDownDwellTime"></param>
        private void previousButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            this.levelIndex--;
            LoadLevelFromLevelCollection();
        }
        /// <summary>
        /// Wird aufgerufen wenn der nextButton gedrückt wurde.
        /// Erhöht den levelIndex und lädt das nächste Level aus den Levelmap.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseDownDwellTime"></param>
        private void nextButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            this.levelIndex++;
            LoadLevelFromLevelCollection();
        }
        /// <summary>
        /// Wird aufgerufen wenn der undoButton gedrückt wurde.
        /// Ruft die Methode DoUndo im aktuellen Level auf.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseDownDwellTime"></param>
        private void undoButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            this.level.DoUndo();
            // Forces the same matrix refresh as after a load, so the tiles left after the undo get
            // the current camera matrix.
            oldMatrix = new Matrix();
        }
        /// <summary>
        /// Wird aufgerufen wenn der restartButton gedrückt wurde.
        /// Lädt das aktuelle Level neu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseDownDwellTime"></param>
        private void restartButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            if (!Constants.TestMode)
                LoadLevelFromLevelCollection();
        }
        /// <summary>
        /// Wird aufgerufen wenn der solutionButton gedrückt wurde.
        /// Lädt das aktuelle Level neu und spielt die Lösung mit Hilfe eines Timers ab (nicht in
        /// diese Methode implementiert).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseDownDwellTime"></param>
        private void solutionButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            // Das aktuelle Level neu laden
            LoadLevelFromLevelCollection();
            // Aktuell gespeicherte Lösung aus dem Speicherort AppData/User/Balls/Solution holen
            using (FileStream stream = new FileStream(Constants.ProgramUserData + "\\Solution\\" + this.level.SolutionData.LevelPath, FileMode.Open))
            {
                PlayerSolution levelSolution = new PlayerSolution(stream);
                // Lösung aus Stream abspielen
                level.PlaySolution(levelSolution.Data);
                // Wurde solution button gedrückt, bereits eine gültige Lösung zum Lösen des Levels zu finden.
                // Wurde diese Lösung jetzt wieder benutzt, wird nicht gespeichert!
                solutionWasPlayed = true;
            }
            
        }
        /// <summary>
        /// Wird aufgerufen wenn der menuButton gedrückt wurde.
        /// Öffnet das PauseMenu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseDownDwellTime"></param>
        private void menuButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
        }
        #endregion
        #region Handle Input
        /// <summary>
        /// Gibt alle vom GameplayScreen genutzten Resourcen frei und stopt den Song.
        /// </summary>
        public override void UnloadScreenContent()
        {
            // Release the resourced loaded by this manager.
            content.Unload();

            // Musik stoppen
            this.songs.Stop();

        }
        /// <summary>
        /// Überprüft welche Buttons aktiviert bzw. deaktiviert sind und ruft die Update-Methoden im level und toolbar auf.
        /// Zeigt dann gegebenen falls die Tutorial-MessageBoxen an.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passing false instead of coveredByOtherScreen keeps the base class from
            // transitioning this screen off under a popup such as the pause menu; the dimming is
            // done with pauseAlpha instead.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Gradually fade in or out depending on whether we are covered by the pause screen.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

            if (IsActive)
            {

                level.Update(gameTime);
                toolbar.Update(gameTime);

                // Toolbar-Button-Logik

                if (!level.SolutionIsPlaying)       // Wird die Lösung aktuell abgespielt, steht kein Undo zur Verfügung
                    this.undoButton.Enabled = level.UndoIsPossible;
                else
                    this.undoButton.Enabled = false;

                // Previous is enabled only above index 0 and Next only below levelsCount - 1,
                // which keeps the index changes of the button handlers in range.
                if (levelIndex > 0)
                    this.previousButton.Enabled = true;
                else
                    this.previousButton.Enabled = false;

                if (levelIndex < levelsCount - 1)
                    this.nextButton.Enabled = true;
                else
                    this.nextButton.Enabled = false;

                // With no levels both buttons are disabled regardless of the index.
                if (levelsCount == 0)
                {
                    this.previousButton.Enabled = false;
                    this.nextButton.Enabled = false;
                }

                // Test mode has no level collection and no stored solution.
                if (Constants.TestMode)
                {
                    this.solutionButton.Enabled = false;
                }
                else
                {
                    // The button is enabled only while a saved solution file for this level
                    // exists, that is after the level has been solved at least once. The file is
                    // checked on every update.
                    FileInfo solutionFile = new FileInfo(Constants.ProgramUserData + "\\Solution\\" + level.SolutionData.LevelPath);
                    this.solutionButton.Enabled = solutionFile.Exists;

                    ShowTutorialMessageBoxes();
                }
            }
        }
        /// <summary>
        /// Zeigt ggf. die TutorialMessageBoxen an.
        /// </summary>
        private void ShowTutorialMessageBoxes()
        {
            // Shown once per loaded level; LoadLevelFromLevelCollection clears the flag, so a
            // restart shows the hint again.
            if (levelCollection.Data.Title == Constants.TutorialLevelCollectionName && !tutorialMessageBoxWasShown)
            {
                tutorialMessageBoxWasShown = true;

                string message = "";
                // Only level indexes 0 to 6 have a tutorial text.
                if (levelIndex == 0)
                    message = IngameStrings.Tutorial1;
                if (levelIndex == 1)
                    message = IngameStrings.Tutorial2;
                if (levelIndex == 2)
                    message = IngameStrings.Tutorial3;
                if (levelIndex == 3)
                    message = IngameStrings.Tutorial4;
                if (levelIndex == 4)
                    message = IngameStrings.Tutorial5;
                if (levelIndex == 5)
                    message = IngameStrings.Tutorial6;
                if (levelIndex == 6)
                    message = IngameStrings.Tutorial7;

                OkMessageBoxScreen okmessageBoxScreen = new OkMessageBoxScreen(message);
                ScreenManager.AddScreen(okmessageBoxScreen, ControllingPlayer);
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Zeichnet alle Sprites des GameplayScreen auf den Bildschirm.
        /// Zeichnet zuerst: Hintergrund, Level mit ChangeableCharacterSprites, DisplayText
        /// und Toolbar.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.White, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
           
#region Background Batch

            // Hintergrund zeichnen (eine Schleife): kommt außerhalb des Kamerafilters!)

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend,
                SamplerState.PointWrap, null, null);

            // Hintergrundbild skalieren
            float scaleBackground = Constants.StandardDimension.X / (float)(this.backgroundTexture.Width);

            // PointWrap lets the source rectangle exceed the texture, so the background tiles; the
            // rectangle is the viewport size in texture pixels, e.g. an 800 px high screen at
            // scale 2 reads 400 texture rows.
            spriteBatch.Draw(backgroundTexture, new Vector2(0), new Rectangle((int)((0 - Constants.Offset.X) / scaleBackground), (int)((0 - Constants.Offset.Y) / scaleBackground), ((int)(this.ScreenManager.GraphicsDevice.Viewport.Width / scaleBackground)), ((int)(this.ScreenManager.GraphicsDevice.Viewport.Height  / scaleBackground ))), 
               Color.White, 0, new Vector2(0), scaleBackground, SpriteEffects.None, 0);

            spriteBatch.End();
#endregion

#region Level Batch

            // Level zeichnen: mit Camera2d "filtern"

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend,
                null, null, null, null, camera.GetTransformation());

            level.Draw(spriteBatch);

            spriteBatch.End();

#endregion

#region OberesBorder

            spriteBatch.Begin();

            // Obere Border-Gradient zeichnen
            spriteBatch.Draw(gradientBorderTopTexture, new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, toolbarTopHeight), Color.White);

            spriteBatch.End();

#endregion

#region LabelsBatch

            // Obere Label zeichnen aus Statics
            spriteBatch.Begin();

            this.labelMoves.Draw(spriteBatch);

            this.labelTime.Draw(spriteBatch);

            this.labelTitleAuthor.Draw(spriteBatch);

            spriteBatch.End();

#endregion

#region ToolbarBatch

            spriteBatch.Begin();

            toolbar.Draw(spriteBatch, 0);

            spriteBatch.End();

#endregion

            // Wird der Bildschirm von einem anderen Screen bedeckt (PopUpScreen), dann
            // soll der GameplayScreen verdunkelt werden.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                // With the screen fully on (TransitionAlpha 1) and pauseAlpha 1 this is Lerp(0, 1,
                // 0.5) = 0.5, so a covered screen is darkened by half; with pauseAlpha 0 only the
                // transition fade remains.
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
        }
        #endregion

        #region Spielende

        /// <summary>
        /// Wird aufgerufen wenn die User-Bälle von der GameField entfernt sind.
        /// Lädt nach dem Game Over das nächste Level aus der Levelmap.
        /// Wurde das letzte Level der Levelmap erfolgreich abgeschlossen (gelöst) wird eine
        /// Message ausgegeben.
        /// Änderungen am Score werden ggf. abgespeichert!
        /// </summary>
        /// <param name="player"></param>
        private void GameOver(Player player)
        {
            // Testmodus aktiv => Fortschritt wird nicht gespeichert
            // Solution wurde abgespielt => wird nix gespeichert
            if (!solutionWasPlayed)
            {
                // The solution is saved even in test mode; only the progress file is skipped
                // there.
                SaveSolutionOfLevel();

                if (!Constants.TestMode)
                    SavePlayerProgress(player);
            }

            if (Constants.ShowMessageBoxAfterLevelWasFinished)
                GameOverMessageBox();
            else
            {
                // Default: Lade nächstes Level
                if (nextButton.Enabled)
                {
                    levelIndex++;
                    LoadLevelFromLevelCollection();
                }
            }
        }

        /// <summary>
        /// Gibt die entsprechende MessageBox aus, wenn Game Over eintrat.
        /// </summary>
        private void GameOverMessageBox()
        {
            if (nextButton.Enabled)
            {
                string message = IngameStrings.FinishedLevel;
                OkMessageBoxScreen okmessageBoxScreen = new OkMessageBoxScreen(message);
                // In this branch the next level is loaded only when the player accepts the message
                // box.
                okmessageBoxScreen.Accepted += new EventHandler<PlayerIndexEventArgs>(NextLevelOkMessageBoxAccepted);
                ScreenManager.AddScreen(okmessageBoxScreen, ControllingPlayer);
            }
            else if (!lastLevelOfCollectionMessageBoxWasShown)
            {
                string message = "";

                if (levelCollection.Data.Title == Constants.TutorialLevelCollectionName)
                {
                    // Message wenn Balls Tutorial beendet wurde
                    message = IngameStrings.TutorialEnd;
                }
                else
                {
                    message = IngameStrings.FinishedLastLevel;
                }

                OkMessageBoxScreen okmessageBoxScreen = new OkMessageBoxScreen(message);
                ScreenManager.AddScreen(okmessageBoxScreen, ControllingPlayer);

                lastLevelOfCollectionMessageBoxWasShown = true;
            }
        }

        /// <summary>
        /// Event handler for when the user selects ok in the nextLevelOkMessageBox.
        /// </summary>
        void NextLevelOkMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Lade nächstes Level
            levelIndex++;
            LoadLevelFromLevelCollection();
        }

        /// <summary>
        /// Speichert die Solution für das aktuelle Level ab: Abspeichern erfolgt nur wenn:
        /// - es noch keine Solution gibt, oder
        /// - die zu vergleichende Solution mehr Züge benötigt.
        /// Es wird nur die Anzahl der Züge verglichen, nicht die benötigte Zeit um das Level zu lösen, da 
        /// diese Liste kürzere Lösungen enthalten soll.
        /// </summary>
        private void SaveSolutionOfLevel()
        {
            // Int32.MaxValue makes any new solution count as shorter when no file exists yet.
            int count = Int32.MaxValue;

            FileInfo baseFile = new FileInfo(Constants.ProgramUserData + "\\Solution\\" + level.SolutionData.LevelPath);
            // Solution-Ordner und Datei angelegt?
            if (!baseFile.Exists)
            {
                // Nein, also anlegen!
                Directory.CreateDirectory(baseFile.DirectoryName);
            }
            else
            {
                // Anzahl der Züge in der alten Datei ermitteln
                using (FileStream oldFileStream = new FileStream(Constants.ProgramUserData + "\\Solution\\" + level.SolutionData.LevelPath, FileMode.Open))
                {
                    PlayerSolution oldFile = new PlayerSolution(oldFileStream);
                    PlayerSolutionData oldData = oldFile.Data;
                    count = oldData.Moves.Count;
                }
            }

            // Speichere die neue Solution ab in den UserDaten-Ordner
            PlayerSolution file = new PlayerSolution(level.SolutionData);
            // Only a strictly smaller move count replaces the stored solution; a tie keeps the old
            // file.
            if (count > file.Data.Moves.Count)
            {
                // FileMode.Create truncates an existing file, so no bytes of a longer old solution
                // remain.
                using (FileStream newFile = new FileStream(Constants.ProgramUserData + "\\Solution\\" + level.SolutionData.LevelPath, FileMode.Create))
                {
                    file.Save(newFile);
                }
            }
        }

        /// <summary>
        /// Speichert den Score-Eintrag für das gegebene Player-Objekt ab. Vorher wird geprüft, ob
        /// an dem Eintrag wirklich was verändert wird.
        /// </summary>
        /// <param name="player"></param>
        private void SavePlayerProgress(Player player)
        {
            PlayerProgress file;

            string directoryAndFileName = Constants.ProgramUserData + "\\PlayerProgress\\" + levelCollectionFileName;
            FileInfo baseFile = new FileInfo(directoryAndFileName);
            // PlayerProgress-Ordner und Datei angelegt?
            if (!baseFile.Exists)
            {
                // Nein, also anlegen!
                Directory.CreateDirectory(baseFile.DirectoryName);

                // Without a saved file, progress starts fresh from the current collection.
                file = new PlayerProgress(levelCollection);
            }
            else
            {
                using (FileStream oldFile = new FileStream(directoryAndFileName, FileMode.Open))
                {
                    file = new PlayerProgress(oldFile);
                }
            }

            // Speichere den Fortschritt ab in den UserDaten-Ordner
            PlayerProgressData data = file.Data;
            if (!file.Data.LevelProgresses[levelIndex].LevelFinished || player.Moves < file.Data.LevelProgresses[levelIndex].CountMoves)
            {
                // Noch nicht gelöst oder weniger Moves => neuer Datensatz
                data.LevelProgresses[levelIndex] = new LevelProgressData(player.Moves, (int)player.Time.TotalSeconds, player.Name);
            }
            else if (player.Moves == file.Data.LevelProgresses[levelIndex].CountMoves)
            {
                // Gleiche Anzahl Moves => Prüfe benötigte Zeit

                if ((int)player.Time.TotalSeconds < file.Data.LevelProgresses[levelIndex].NeededTime)
                {
                    data.LevelProgresses[levelIndex] = new LevelProgressData(player.Moves, (int)player.Time.TotalSeconds, player.Name);
                }
            }

            using (FileStream newFile = new FileStream(directoryAndFileName, FileMode.Create))
            {
                file.Save(newFile);
            }
        }

#endregion

#region HandleInput

        /// <summary>
        /// Handles user input from the controller/keyboard.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // PlayerIndex ist aktueller Spieler
            int controlledPlayerIndex = (int)ControllingPlayer;
            KeyboardState keyboardState = input.CurrentKeyboardStates[controlledPlayerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[controlledPlayerIndex];
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[controlledPlayerIndex];

            PlayerIndex pi;

            // A gamepad that was connected and is now lost opens the pause menu as well.
            if (pauseAction.Evaluate(input, ControllingPlayer, out pi) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }

            // Runs before the touch gestures are handled, so a zoom or pan from this update
            // reaches the sprites on the next call.
            UpdateTransformationMatrixOfSprites();

            HandleTouchInput(input, gameTime);
        }
        private void UpdateTransformationMatrixOfSprites()
        {
            // Zoom-Faktor letztes Mal und Zoom-Faktor aktuell vergleichen
            if (camera.GetTransformation() != oldMatrix)
            {
                // The tile array is indexed [x, y], column first.
                for (int y = 0; y < level.Height; y++)
                {
                    for (int x = 0; x < level.Width; x++)
                    {
                        // Empty tiles have no sprite; every other tile must be a Sprite, or this
                        // cast throws.
                        if (!(level.TileMapObjectArray[x, y] is Empty))
                        {
                            Sprite sprite = (Sprite)level.TileMapObjectArray[x, y];

                            // Ändere die aktuelle Matrix
                            sprite.TransformationMatrix = camera.GetTransformation();
                        }
                    }
                }
            }

            // Stored after the loop so that an unchanged camera skips the full grid pass on the
            // next update.
            oldMatrix = camera.GetTransformation();
        }
        private void HandleTouchInput(InputState input, GameTime gameTime)
        {
            // Durchlaufe alle empfangenen TouchGestures im aktuellen Update-Aufruf
            foreach (GestureSample gesture in input.Gestures)
            {
                switch (gesture.GestureType)
                {
                    // The tap goes to the buttons in this order and stops at the first one that
                    // handles it; taps outside the buttons are ignored here.
                    case GestureType.Tap:
                        // Wird einer der Toolbar-Buttons gedrückt
                        // Handle Tap für alle Buttons
                        if (!menuButton.HandleTap(gesture.Position, gameTime))
                            if (!previousButton.HandleTap(gesture.Position, gameTime))
                                if (!nextButton.HandleTap(gesture.Position, gameTime))
                                    if (!undoButton.HandleTap(gesture.Position, gameTime))
                                        if (!restartButton.HandleTap(gesture.Position, gameTime))
                                            if (solutionButton.HandleTap(gesture.Position, gameTime))
                                                break;

                        break;
                    case GestureType.HorizontalDrag:
                        // The camera moves against the finger, so the board follows the drag.
                        camera.Position -= gesture.Delta;

                        break;
                    case GestureType.Pinch:
                        // Zur Berechnung der Änderung des Pinch-Abstandes ist es nötig, die aktuelle
                        // Berührungsposition mitsamt der letzten zu kennen
                        Vector2 posNew = gesture.Position;
                        // Delta is the movement since the last sample, so subtracting it gives the
                        // previous finger position.
                        Vector2 posOld = gesture.Position - gesture.Delta;

                        // Position des zweiten Fingers analog zum ersten Finger holen
                        Vector2 posNew2 = gesture.Position2;
                        Vector2 posOld2 = gesture.Position2 - gesture.Delta2;

                        // Änderung des Abstands zwischen Finger 1 und 2 ermitteln
                        float distNew = Vector2.Distance(posNew, posNew2);
                        float distOld = Vector2.Distance(posOld, posOld2);
                        // A spread of 50 px between the fingers raises the zoom by 0.5; pinching
                        // together lowers it.
                        float deltaDist = (distNew - distOld) * 0.01f;

                        // Die Zoom-Änderung soll der Position des ersten Fingers hinzugerechnet
                        // werden. Somit wird die Position des ersten Fingers zum Ankerpunkt.
                        camera.Zoom += deltaDist;
                        camera.UpdatePosition();
                        break;
                }

            }
        }

#endregion

    }
}
