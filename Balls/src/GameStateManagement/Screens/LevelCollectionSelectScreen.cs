/*
 * Lists every level collection XML file in the packaged Content/Level folder and shows one menu
 * entry per collection with its finished-level count. Each collection is read from the package and
 * paired with the player's saved progress from user data. When no save file exists, new progress
 * is built from the collection instead. Choosing an entry opens LevelSelectScreen for the matching
 * file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GameStateManagement;
using GameStateManagement.TextMenu;

using Microsoft.Xna.Framework;
using System.IO;

namespace Balls.GameStateManagement.Screens
{
	class LevelCollectionSelectScreen : TextMenuScreen
	{
        /// <summary>
        /// Keyed by the level file name, which is also the name of the progress file under user
        /// data.
        /// </summary>
        private Dictionary<string, LevelCollectionScreenData> levelCollections = new Dictionary<string, LevelCollectionScreenData>();
        private class LevelCollectionScreenData
        {
            public LevelCollectionData LevelCollection { get; set; }
            public PlayerProgressData PlayerProgress { get; set; }
            public LevelCollectionScreenData(LevelCollectionData levelCollectionData, PlayerProgressData ppData)
            {
                this.LevelCollection = levelCollectionData;
                this.PlayerProgress = ppData;
            }
        }
		/// <summary>
		/// File names in listing order; the index of the selected entry is looked up here.
		/// </summary>
		private List<string> files = new List<string>();

		public LevelCollectionSelectScreen()
            : base(IngameStrings.LevelCollection)
		{
		}

		public override void ActivateScreenLoadContent(bool instancePreserve)
		{
			// A screen activated again with its instance kept still holds its files and entries.
			if (instancePreserve)
				return;

			string[] lvls = Constants.Assets.List("Content/Level");
			for (int i = 0; i < lvls.Length; i++)
			{
				// Only .xml names are kept, so other assets in the folder are ignored.
				if (lvls[i].EndsWith(".xml"))
				{
					files.Add(lvls[i]);
				}
			}

            //Read all level collections and their player progresses
            for (int i = 0; i < files.Count; i++)
            {
                LevelCollection levelCollection;
                using (Stream stream = TitleContainer.OpenStream("Content\\Level\\" + files[i]))
                {
                    levelCollection = new LevelCollection(stream);
                }

                PlayerProgress playerProgress;
                //try to read the players progress
                string lvlCollectionProgressPath = Constants.ProgramUserData + "\\PlayerProgress\\" + files[i];
                FileInfo lvlCollectionProgressFile = new FileInfo(lvlCollectionProgressPath);
                //if not available, create it from the level collection, else read it
                if (!lvlCollectionProgressFile.Exists)
                {
                    // Only the directory is created here; the fresh progress is built in memory,
                    // and no file is written.
                    Directory.CreateDirectory(lvlCollectionProgressFile.DirectoryName);
                    playerProgress = new PlayerProgress(levelCollection);
                }
                else
                {
                    using (FileStream stream = new FileStream(lvlCollectionProgressPath, FileMode.Open))
                    {
                        playerProgress = new PlayerProgress(stream);
                    }
                }

                levelCollections.Add(files[i], new LevelCollectionScreenData(levelCollection.Data, playerProgress.Data));
            }

            foreach (KeyValuePair<string, LevelCollectionScreenData> cand in levelCollections)
            {
                PlayerProgressData ppData = cand.Value.PlayerProgress;
                LevelCollectionData lvlCollection = cand.Value.LevelCollection;
                int totalLevels = lvlCollection.Levels.Count;
                int finishedLevels = 0;
                // Finished levels are counted from the progress while the total comes from the
                // collection, so a collection with 10 levels and 3 finished shows "Title (3/10)".
                for (int i = 0; i < ppData.LevelProgresses.Count; i++)
                {
                    if (ppData.LevelProgresses[i].LevelFinished)
                        finishedLevels++;
                }

                Label lvlCollectionMenuEntry = new Label(cand.Value.LevelCollection.Title + " (" + finishedLevels + "/" + totalLevels + ")", this);
                lvlCollectionMenuEntry.Selected += LevelCollectionMenuEntrySelected;
                MenuEntries.Add(lvlCollectionMenuEntry);
            }

            Separator s = new Separator(this);
            Label backMenuEntry = new Label(IngameStrings.Back, this);
            backMenuEntry.Selected += OnCancel;
            MenuEntries.Add(s);
            MenuEntries.Add(backMenuEntry);
        }


		private void LevelCollectionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            // The selected entry's index is used directly as an index into files, so the
            // collection labels must stay the first menu entries and line up with files in order.
            ScreenManager.AddScreen(new LevelSelectScreen(files[GetSelectedEntry()]), PlayerIndex.One);
		}
	}
}
