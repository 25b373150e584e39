/*
 * Lists the levels of one collection file in pages of up to four, colouring each by whether the
 * player has finished it, and starts the chosen level. On activation the screen reads the
 * collection and the stored player progress, makes the progress list match the level count, and
 * joins the two row by row into LevelSelectScreenData. The level labels are added to the menu
 * before the separator, paging buttons and back entry. The paging handlers then rewrite those same
 * labels in place. Picking a label adds the page offset to its menu position and opens a gameplay
 * screen for that level index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Label = GameStateManagement.TextMenu.Label;
using Separator = GameStateManagement.TextMenu.Separator;

namespace Balls.GameStateManagement.Screens
{
    internal class LevelSelectScreen : TextMenuScreen
    {
        /// <summary>
        /// Holds the zero-based index of the last page, not the number of pages, so the next-page
        /// checks compare pageIndex with it using less-than; with 10 levels and four per page it is
        /// 2, giving pages 0, 1 and 2.
        /// </summary>
        private int                     pageCount;
        /// <summary>
        /// Zero-based current page, kept between 0 and pageCount by the paging handlers.
        /// </summary>
        private int                     pageIndex               = 0;
        /// <summary>
        /// Set to 4 on load and lowered by FillPage when there are fewer levels; paging,
        /// RefreshPage and the level index passed to gameplay all multiply by it, so it must not
        /// change once the level labels exist.
        /// </summary>
        private int                     maxItemsPerPage;
        private string                  fileName;
        private Color                   previousNextPageColorEnabled    = Color.White;
        private Color                   previousNextPageColorDisabled   = Color.Gray;
        private ContentManager          content                         = null;
        /// <summary>
        /// Its indexer is the absolute level index, which is the same index handed to the gameplay
        /// screen.
        /// </summary>
        private LevelSelectScreenData   lssd;
        private Label                   previousPage;
        private Label                   nextPage;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LevelSelectScreen(string levelCollectionFileName)
            : base(IngameStrings.LevelSelect)
        {
            // Stores the level collection file name
            fileName = levelCollectionFileName;
        }

        /// <summary>
        /// load of the content
        /// </summary>
        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            // A screen activated again with its instance kept still holds its page and entries.
            if (instancePreserve)
                return;

            // The content manager is kept across activations and only created on the first one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Create the previous and next page buttons
            previousPage = new Label(IngameStrings.PreviousPage, this);
            nextPage = new Label(IngameStrings.NextPage, this);

            // Load the level collection
            LevelCollection levelCollection;
            // The collection is read from the Content\Level folder; the same file name also keys
            // the progress file and the gameplay screen.
            using (Stream stream = TitleContainer.OpenStream("Content\\Level\\" + fileName))
            {
                levelCollection = new LevelCollection(stream);
            }

            // Get the level collection data
            LevelCollectionData lcd = levelCollection.Data;

            // Load the player progress
            PlayerProgress playerProgress;
            // Progress is stored per collection under the user-data folder, named after the
            // collection's file.
            string        playerProgressFileName = Constants.ProgramUserData + "\\PlayerProgress\\" + fileName;

            FileInfo fi = new FileInfo(playerProgressFileName);
            // Without a saved file, fresh progress is built from the collection; only the
            // directory is created here, and nothing is written yet.
            if (!fi.Exists)
            {
                Directory.CreateDirectory(fi.DirectoryName);
                playerProgress = new PlayerProgress(levelCollection);
            }
            else
            {
                using (FileStream fS = new FileStream(playerProgressFileName, FileMode.Open))
                {
                    playerProgress = new PlayerProgress(fS);
                }

                // Check whether the player progress correspond to the level collection
                // If the player progress has less levels than in the collection, append the progress
                // If the player progress has more levels than in the collection, don't use the player progress
                if (playerProgress.Data.LevelProgresses.Count != lcd.Levels.Count)
                {
                    // Example: a saved file with 8 entries and a collection of 10 gets 2
                    // unfinished entries with empty player names, and then the file is rewritten.
                    if (playerProgress.Data.LevelProgresses.Count < lcd.Levels.Count)
                    {
                        int count = lcd.Levels.Count - playerProgress.Data.LevelProgresses.Count;
                        for (int i = 0; i < count; i++)
                        {
                            playerProgress.Data.LevelProgresses.Add(new LevelProgressData()
                                {
                                    LevelFinished   = false,
                                    PlayerName      = "",
                                });
                        }
                        // FileMode.Create truncates the existing file so the longer list fully
                        // replaces the old content.
                        using (FileStream fS = new FileStream(playerProgressFileName, FileMode.Create))
                        {
                            playerProgress.Save(fS);
                        }
                    }
                    else
                    {
                        // A progress file with more entries than levels is discarded, and fresh
                        // progress built from the collection is used in its place.
                        fi.Delete();
                        playerProgress = new PlayerProgress(levelCollection);
                    }
                }
            }


            // the maximum of items per page
            maxItemsPerPage         = 4;

            // put the data into a container
            lssd = new LevelSelectScreenData(lcd, playerProgress.Data);

            // calculate the page count
            pageCount = (lssd.Count - 1) / maxItemsPerPage;
            // pageCount above uses (Count - 1) / 4 before FillPage may shrink maxItemsPerPage;
            // with 3 levels it is 0 either way. The level labels must be added before the standard
            // entries, because later code treats menu positions 0 to maxItemsPerPage - 1 as the
            // level slots.
            FillPage();
            RefreshPreviousNextPageStatus(pageIndex, pageCount);

            // create the standard menu entries and select the first entry
            CreateStandardMenuEntries();

        }

        /// <summary>
        /// Calculate the current items count per page
        /// </summary>
        private void CalculateMaxItemsPerPage()
        {
            // Counts how many title-height rows fit below a top offset of twice the scaled title
            // height. When 8 or more fit, four rows are held back; for example, 12 fitting rows
            // give 8 per page.
            Vector2 titleTextsize = ScreenManager.Font.MeasureString(TitleText);
            Vector2 titlePosition = new Vector2(0, titleTextsize.Y * TitleScale * 2);
            float menuEntryHeight = titleTextsize.Y;
            float maxMenuHeight = ScreenManager.GraphicsDevice.Viewport.Height - titlePosition.Y;
            maxItemsPerPage = (int)(maxMenuHeight / menuEntryHeight);
            if (maxItemsPerPage >= 8)
                maxItemsPerPage -= 4;
        }

        /// <summary>
        /// Creates the standard entries and calls the select first selectable entry
        /// </summary>
        private void CreateStandardMenuEntries()
        {
            // These entries go after the level labels, so the level slots keep indices starting at
            // 0.
            Separator separator = new Separator(this);
            Label back          = new Label(IngameStrings.Back, this);

            previousPage.Selected   += PreviousPageSelected;
            nextPage.Selected       += NextPageSelected;
            back.Selected           += OnCancel;

            MenuEntries.Add(separator);
            MenuEntries.Add(previousPage);
            MenuEntries.Add(nextPage);
            MenuEntries.Add(back);

            // When levels exist, the first selectable entry is the first level label.
            SelectFirstSelectableEntry();
        }

        /// <summary>
        /// Fills the menu entries for a page
        /// </summary>
        private void FillPage()
        {
            // Clamping to the level count keeps a single short page from indexing past the list:
            // with 3 levels only three labels are made, and with none no labels are created.
            if (lssd.Count < maxItemsPerPage)
                maxItemsPerPage = lssd.Count;

            // create the menu items for the page
            for (int i = pageIndex * maxItemsPerPage; i < (pageIndex + 1) * maxItemsPerPage; i++)
            {
                Label me = new Label(lssd[i].LevelTitle, this);

                // Unfinished levels are dark red and finished ones lime green; RefreshPage applies
                // the same colours.
                if (!lssd[i].LevelFinished)
                    me.Color = Color.DarkRed;
                else
                    me.Color = Color.LimeGreen;

                me.Selected += LevelEntrySelected;
                MenuEntries.Add(me);
            }
        }

        /// <summary>
        /// Refresh the current page
        /// </summary>
        private void RefreshPage()
        {
            // Rewrites the existing level labels rather than creating new ones, so the standard
            // entries keep their positions. Example: with 10 levels on page 2, slots 0 and 1 show
            // levels 8 and 9, while slots 2 and 3 are blanked and made unselectable.
            for (int i = 0; i < maxItemsPerPage; i++)
            {
                // A blank entry past the last level can't be chosen.
                ((Label)MenuEntries[i]).IsSelectable = pageIndex * maxItemsPerPage + i < lssd.Count;

                if (pageIndex * maxItemsPerPage + i < lssd.Count)
                {
                    ((Label)MenuEntries[i]).Text = lssd[pageIndex * maxItemsPerPage + i].LevelTitle;

                    if (!lssd[pageIndex * maxItemsPerPage + i].LevelFinished)
                        ((Label)MenuEntries[i]).Color = Color.DarkRed;
                    else
                        ((Label)MenuEntries[i]).Color = Color.LimeGreen;
                }
                else
                    ((Label)MenuEntries[i]).Text = "";
            }
        }

        /// <summary>
        /// Starts the level of the current selected entry
        /// </summary>
        private void LevelEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // GetSelectedEntry gives the position in MenuEntries, which equals the slot on the
            // page because the level labels come first; adding the page offset turns it into the
            // level index, so slot 1 on page 2 with four per page opens level 9.
            LoadingScreen.Load(
                ScreenManager,
                true,
                PlayerIndex.One,
                new GameplayScreen(fileName, GetSelectedEntry() + (pageIndex * maxItemsPerPage))
                );
        }

        /// <summary>
        /// Event handler for next page action
        /// </summary>
        private void NextPageSelected(object sender, PlayerIndexEventArgs e)
        {
            // Clamped, so at the last page the index stays put; the labels and buttons are
            // refreshed either way.
            if (pageIndex < pageCount)
                pageIndex++;

            RefreshPage();
            RefreshPreviousNextPageStatus(pageIndex, pageCount);
        }

        /// <summary>
        /// Event handler for previous page action
        /// </summary>
        private void PreviousPageSelected(object sender, PlayerIndexEventArgs e)
        {
            if (pageIndex > 0)
                pageIndex--;

            RefreshPage();
            RefreshPreviousNextPageStatus(pageIndex, pageCount);
        }

        /// <summary>
        /// Enables previous only past the first page and next only before the last page, and dims
        /// whichever button is unavailable.
        /// </summary>
        private void RefreshPreviousNextPageStatus(int index, int count)
        {
            // refresh the previous button enabled /disabled
            if (index > 0)
            {
                previousPage.IsSelectable   = true;
                previousPage.Color          = previousNextPageColorEnabled;
            }
            else
            {
                previousPage.IsSelectable   = false;
                previousPage.Color          = previousNextPageColorDisabled;
            }

            // refresh the next button enabled / disabled
            if (index < count)
            {
                nextPage.IsSelectable           = true;
                nextPage.Color                  = previousNextPageColorEnabled;
            }
            else
            {
                nextPage.IsSelectable   = false;
                nextPage.Color          = previousNextPageColorDisabled;
            }

            // refresh both buttons if only one page are available
            if (count == 0)
            {
                // With a single page, both buttons end up disabled and dimmed.
                previousPage.IsSelectable   = false;
                previousPage.Color          = previousNextPageColorDisabled;

                nextPage.IsSelectable       = false;
                nextPage.Color              = previousNextPageColorDisabled;
            }
        }
    }

    /// <summary>
    /// One row per level, pairing level i of the collection with progress entry i.
    /// </summary>
    public class LevelSelectScreenData : List<LevelSelectScreenDataContent>
    {
        /// <summary>
        /// Selects which column GetMaxLengthItem measures.
        /// </summary>
        public enum LevelData
        {
            LevelTitle,
            LevelPath,
            PlayerName,
            CountMove,
            NeededTime,
            LevelFinished
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LevelSelectScreenData(LevelCollectionData levelCollection, PlayerProgressData playerProgress)
        {
            // only build the class if the player progress corresopnds to the level data
            if (playerProgress.LevelCollectionTitle == levelCollection.Title &&
                playerProgress.LevelCollectionAuthor == levelCollection.Author &&
                playerProgress.LevelProgresses.Count == levelCollection.Levels.Count)
            {
                // adding the content
                for (int i = 0; i < levelCollection.Levels.Count; i++)
                {
                    // When the progress's title, author or entry count differ from the collection,
                    // no rows are added and the list stays empty. NeededTime is in seconds and is
                    // shown as hh:mm:ss, so 3725 becomes 01:02:05. The hh field is the hours
                    // component only, so 90000 seconds (one day and one hour) shows as 01:00:00.
                    TimeSpan ts = new TimeSpan(0, 0, playerProgress.LevelProgresses[i].NeededTime);

                    Add(new LevelSelectScreenDataContent(
                        levelCollection.Levels[i].LevelTitle,
                        levelCollection.Levels[i].LevelAuthor,
                        levelCollection.Levels[i].LevelPath,
                        playerProgress.LevelProgresses[i].PlayerName,
                        playerProgress.LevelProgresses[i].CountMoves,
                        ts.ToString(@"hh\:mm\:ss"),
                        playerProgress.LevelProgresses[i].LevelFinished
                        ));
                }
            }
        }

        /// <summary>
        /// Retrieve the maximum string length of a spesific column
        /// </summary>
        public int GetMaxLengthItem(LevelData levelData)

        {
            // Keeps the longest length seen so far; an empty list yields 0.
            int length = 0;

            for (int i = 0; i < Count; i++)
            {
                switch (levelData)
                {
                    case LevelData.LevelTitle:
                        if (length < this[i].LevelTitle.Length)
                            length = this[i].LevelTitle.Length;
                        break;
                    case LevelData.LevelPath:
                        if (length < this[i].LevelPath.Length)
                            length = this[i].LevelPath.Length;
                        break;
                    case LevelData.PlayerName:
                        if (length < this[i].PlayerName.Length)
                            length = this[i].PlayerName.Length;
                        break;
                    case LevelData.CountMove:
                        // Numbers are measured by their digit count, so 1234 counts as 4.
                        if (length < this[i].CountMove.ToString().Length)
                            length = this[i].CountMove.ToString().Length;
                        break;
                    case LevelData.NeededTime:
                        if (length < this[i].NeededTime.Length)
                            length = this[i].NeededTime.Length;
                        break;
                    case LevelData.LevelFinished:
                        // Booleans are measured by their "True" or "False" text, giving 5 when any
                        // level is unfinished and 4 otherwise.
                        if (length < this[i].LevelFinished.ToString().Length)
                            length = this[i].LevelFinished.ToString().Length;
                        break;
                }
            }

            return length;
        }
    }

    /// <summary>
    /// The level select screen data content
    /// </summary>
    public class LevelSelectScreenDataContent
    {
        public string   LevelTitle      {get; set;}
        public string   LevelAuthor     {get; set;}
        public string   LevelPath       {get; set;}

        public string   PlayerName      {get; set;}
        public int      CountMove       {get; set;}
        public string   NeededTime      {get; set;}
        public bool     LevelFinished   {get; set;}

        public bool     SolutionExists  {get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public LevelSelectScreenDataContent(string levelTitle, string levelAuthor, string levelPath, string playerName, int countMove, string neededTime, bool levelFinished)
        {
            LevelTitle      = levelTitle;
            LevelAuthor     = levelAuthor;
            LevelPath       = levelPath;

            PlayerName      = playerName;
            CountMove       = countMove;
            NeededTime      = neededTime;
            LevelFinished   = levelFinished;

            // Looks for a solution file under the user-data Solution folder at the level's path.
            // It is checked only once, here, so a solution saved later shows up only when the rows
            // are rebuilt.
            FileInfo solutionFile = new FileInfo(Constants.ProgramUserData + "\\Solution\\" + levelPath);

            SolutionExists  = solutionFile.Exists;
        }
    }
}
