/*
 * Builds the main menu from a logo texture and four image buttons cut from a localized sprite
 * sheet, and sends each button's selection to a new screen or to an exit confirmation. Content
 * loads when the screen is activated, unless its instance was preserved. The content manager is
 * created once and reused on later activations. The Exit button is wired to the base class's
 * cancel handler. The cancel override below pushes a yes/no box, and accepting it ends the game.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using GameStateManagement;


#endregion

namespace Balls.GameStateManagement.Screens
{
    class ImageMainMenuScreen : ImageMenuScreen
    {
        /// <summary>
        /// Created on the first activation that loads content, then kept so later loads reuse the
        /// same manager.
        /// </summary>
        private SpriteSheetRuntime.ContentManagerSpriteSheet content;

        public ImageMainMenuScreen() {}

        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            // A screen activated again with its instance kept still holds its entries.
            if (instancePreserve)
                return;

            // Only the first loading activation constructs the manager; later non-preserved
            // activations reuse it.
            if (content == null)
            {
                content = new SpriteSheetRuntime.ContentManagerSpriteSheet(ScreenManager.Game.Services, "Content");
            }

            Microsoft.Xna.Framework.Graphics.Texture2D title                    = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("UI\\GameLogoText");
            // The logo is sized from half the viewport width, so an 800-pixel-wide viewport passes
            // 400.
            Vector2 titleSize                                                   = ProportionalSize.GetProportionalSize(title, ScreenManager.GraphicsDevice.Viewport.Width/2, true);

            base.TitleTexture           = title;
            base.TitleTextureSize       = titleSize;

            // The buttons are loaded through LocalizedAssets with IngameStrings.Culture, so the
            // button art follows the active culture.
            SpriteSheetRuntime.SpriteSheet menuButtons                        = 
                LocalizedAssets.Load<SpriteSheetRuntime.SpriteSheet>("UI\\MenuButtons", IngameStrings.Culture, this.content);

            // Each button takes its normal, hover and pressed frame names from the sheet, and a
            // size computed from the normal frame's source rectangle and 300.
            Balls.UI.ImageMenu.ImageMenuButton startGameMenuEntry            = new Balls.UI.ImageMenu.ImageMenuButton(menuButtons, "StartGameButton", "StartGameButton_Hover", "StartGameButton_Pressed",
                                                                                    ProportionalSize.GetProportionalSize(menuButtons.SourceRectangle("StartGameButton"), 300, true));
            Balls.UI.ImageMenu.ImageMenuButton optionsMenuEntry              = new Balls.UI.ImageMenu.ImageMenuButton(menuButtons, "OptionsButton", "OptionsButton_Hover", "OptionsButton_Pressed",
                                                                                    ProportionalSize.GetProportionalSize(menuButtons.SourceRectangle("OptionsButton"), 300, true));
            Balls.UI.ImageMenu.ImageMenuButton aboutMenuEntry                = new Balls.UI.ImageMenu.ImageMenuButton(menuButtons, "AboutButton", "AboutButton_Hover", "AboutButton_Pressed",
                                                                                    ProportionalSize.GetProportionalSize(menuButtons.SourceRectangle("AboutButton"), 300, true));
            Balls.UI.ImageMenu.ImageMenuButton exitGameMenuEntry             = new Balls.UI.ImageMenu.ImageMenuButton(menuButtons, "ExitButton", "ExitButton_Hover", "ExitButton_Pressed",
                                                                                    ProportionalSize.GetProportionalSize(menuButtons.SourceRectangle("ExitButton"), 300, true));

            startGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            aboutMenuEntry.Selected += AboutMenuEntrySelected;
            // Exit uses the base class's cancel handler rather than a handler of this class.
            exitGameMenuEntry.Selected += base.OnCancel;

            MenuEntries.Add(startGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(aboutMenuEntry);
            MenuEntries.Add(exitGameMenuEntry);
        }

        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Pushes the new screen on top of the menu, always for PlayerIndex.One, whichever
            // player made the selection.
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
        /// Cancel input no longer closes the menu directly; it asks for confirmation first.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            String message = IngameStrings.WantQuitGame;
            YesNoMessageBoxScreen confirmExitMessageBox = new YesNoMessageBoxScreen(message);
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
            // The box is owned by the player who cancelled, unlike the selection handlers, which
            // use PlayerIndex.One.
            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        /// <summary>
        /// Only acceptance is handled here, so declining has no effect on this screen.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }
    }
}
