using GameStateManagement;
using GameStateManagement.TextMenu;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Balls.GameStateManagement.Screens
{
	class CopyrightNoticeImagesScreen : TextMenuScreen
	{
		private ContentManager content;

		public CopyrightNoticeImagesScreen()
            : base(IngameStrings.AboutGraphics)
		{
		}

		public override void ActivateScreenLoadContent(bool instancePreserve)
		{
			if (content == null)
				content = new ContentManager(ScreenManager.Game.Services, "Content");

			// The false argument makes this label plain text, so selection starts on Back.
			Label label = new Label(IngameStrings.CopyrightNoticeImages, this, false);

			Label backMenuEntry = new Label(IngameStrings.Back, this);
			Separator s = new Separator(this);

			backMenuEntry.Selected += OnCancel;

			MenuEntries.Add(label);
			MenuEntries.Add(s);
			MenuEntries.Add(backMenuEntry);

			SelectFirstSelectableEntry();
		}
	}
}
