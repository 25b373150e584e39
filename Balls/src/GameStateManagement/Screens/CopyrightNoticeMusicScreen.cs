using GameStateManagement;
using GameStateManagement.TextMenu;
using Microsoft.Xna.Framework;

namespace Balls.GameStateManagement.Screens
{
    class CopyrightNoticeMusicScreen : TextMenuScreen
    {
        private Microsoft.Xna.Framework.Content.ContentManager content;

        public CopyrightNoticeMusicScreen()
            : base(IngameStrings.AboutMusic)
        {

        }

        /// <summary>
        /// The content manager is created only on the first activation and reused after that.
        /// </summary>
        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            if (content == null)
            {
                content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, "Content");
            }

            Label CopyrightNoticeMusicMenuEntry = new Label(IngameStrings.CopyrightNoticeMusic, this, false);
            Label MenuBackMenuEntry = new Label(IngameStrings.Back, this);
            Separator separator = new Separator(this);

            // Back reuses the base cancel handler, so choosing it acts like a cancel input.
            MenuBackMenuEntry.Selected += base.OnCancel;

            MenuEntries.Add(CopyrightNoticeMusicMenuEntry);
            MenuEntries.Add(separator);
            MenuEntries.Add(MenuBackMenuEntry);

            // Runs after all entries are added, so focus goes to the first selectable one among
            // them.
            SelectFirstSelectableEntry();
        }
    }
}
