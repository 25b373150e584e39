/*
 * The main menu builds its four entries in the constructor. Start, Options and About each push a
 * new screen on top of this one. Exit is wired to the base cancel handler, and the OnCancel
 * override asks a yes/no question. Only accepting that question calls Game.Exit, so a cancel never
 * quits the game directly.
 */
using GameStateManagement;
using GameStateManagement.TextMenu;
using Microsoft.Xna.Framework;

namespace Balls.GameStateManagement.Screens
{
	class MainMenuScreen : TextMenuScreen
	{
        public MainMenuScreen()
			: base(IngameStrings.MainMenu)
		{
			Label PlayGameMenuEntry = new Label(IngameStrings.StartGame, this);
			PlayGameMenuEntry.Selected += PlayGameMenuEntrySelected;

			Label OptionsMenuEntry = new Label(IngameStrings.Options, this);
			OptionsMenuEntry.Selected += OptionsMenuEntrySelected;

			Label AboutMenuEntry = new Label(IngameStrings.AboutGame, this);
			AboutMenuEntry.Selected += AboutMenuEntrySelected;

			Label ExitMenuEntry = new Label(IngameStrings.Exit, this);
			// Exit has no handler of its own and goes through the base cancel handler.
			ExitMenuEntry.Selected += base.OnCancel;

			MenuEntries.Add(PlayGameMenuEntry);
			MenuEntries.Add(OptionsMenuEntry);
			MenuEntries.Add(AboutMenuEntry);
			MenuEntries.Add(ExitMenuEntry);
		}

		/// <summary>
		/// Every pushed screen is given PlayerIndex.One, whatever index is carried in e.
		/// </summary>
		void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			ScreenManager.AddScreen(new LevelCollectionSelectScreen(), PlayerIndex.One);

		}

		void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			ScreenManager.AddScreen(new OptionsMenuScreen(), PlayerIndex.One);
		}

		void AboutMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			ScreenManager.AddScreen(new AboutMenuScreen(), PlayerIndex.One);
        }

    

        /// <summary>
        /// Cancelling opens a confirmation box for the same player index instead of leaving at
        /// once.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            string message = IngameStrings.WantQuitGame;

            YesNoMessageBoxScreen confirmExitMessageBox = new YesNoMessageBoxScreen(message);
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        /// <summary>
        /// Only Accepted is subscribed, so declining never reaches Game.Exit.
        /// </summary>
        private void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            this.ScreenManager.Game.Exit();
        }
	}
}
