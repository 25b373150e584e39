/*
 * Pause menu with a resume entry and a quit entry. Quitting opens a yes/no confirmation, and
 * accepting it loads a background screen plus one of two main menus through the loading screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using GameStateManagement;

namespace Balls.GameStateManagement.Screens
{
    class PauseMenuScreen : TextMenuScreen
    {

        public PauseMenuScreen()
            : base(Balls.IngameStrings.Paused)
        {
            // Create our menu entries.
            var resumeGameMenuEntry = new global::GameStateManagement.TextMenu.Label(Balls.IngameStrings.ResumeGame, this);
            var quitGameMenuEntry = new global::GameStateManagement.TextMenu.Label(Balls.IngameStrings.QuitGame, this);

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            string message = Balls.IngameStrings.WantQuitLevel;
            YesNoMessageBoxScreen confirmQuitMessageBox = new YesNoMessageBoxScreen(message);
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            // The box is pushed on top of this menu for the same controlling player, and nothing
            // is left until Accepted fires.
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Constants.UseNewMainMenu chooses between MainMenuScreen and ImageMainMenuScreen; the
            // two branches pass identical arguments otherwise.
            if (Constants.UseNewMainMenu == false)
            {
                LoadingScreen.Load(ScreenManager, false, null, 
                    new BackgroundScreen(), 
                    new MainMenuScreen());
            }
            else
            {
                LoadingScreen.Load(ScreenManager, false, null, 
                    new BackgroundScreen(),
                    new ImageMainMenuScreen());
            }
        }
    }
}
