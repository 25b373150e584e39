using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GameStateManagement;
using GameStateManagement.TextMenu;

namespace Balls.GameStateManagement.Screens
{
	class AboutMenuScreen : TextMenuScreen
	{
		private ContentManager content;

		public AboutMenuScreen()
            : base(IngameStrings.AboutGame)
		{
		}

		public override void ActivateScreenLoadContent(bool instancePreserve)
		{
			// The manager is created once and kept across activations, so a later activation
			// reuses the same manager that UnloadScreenContent clears.
			if (content == null)
				content = new ContentManager(ScreenManager.Game.Services, "Content");

			Texture2D gameLogo = content.Load<Texture2D>("UI\\GameLogoText");
			Vector2 gameLogoSize = ProportionalSize.GetProportionalSize(gameLogo, 200, true);
			Image gameLogoImg = new Image(gameLogo, gameLogoSize);

			Label label = new Label(IngameStrings.CopyrightString, this, false);
			Label aboutGraphics = new Label(IngameStrings.AboutGraphics, this, true);
			Label aboutMusic = new Label(IngameStrings.AboutMusic, this, true);

			Label backMenuEntry = new Label(IngameStrings.Back, this);
			Separator s1 = new Separator(this);
			Separator s2 = new Separator(this);

			aboutGraphics.Selected += AboutGraphicsMenuEntrySelected;
			aboutMusic.Selected += AboutMusicMenuEntrySelected;
			backMenuEntry.Selected += OnCancel;

			// The order of these Add calls is the menu order, with the separators splitting the
			// text from the links and the links from Back.
			MenuEntries.Add(gameLogoImg);
			MenuEntries.Add(label);
			MenuEntries.Add(s1);
			MenuEntries.Add(aboutGraphics);
			MenuEntries.Add(aboutMusic);
			MenuEntries.Add(s2);
			MenuEntries.Add(backMenuEntry);

			// The starting selection is set through the helper instead of assuming index 0, since
			// the first entry is the logo image.
			SelectFirstSelectableEntry();
		}

		public override void UnloadScreenContent()
		{
			content.Unload();
		}

		private void AboutGraphicsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            // Pushes the notice screen on top of this one for player one.
            ScreenManager.AddScreen(new CopyrightNoticeImagesScreen(),PlayerIndex.One);
		}

		private void AboutMusicMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            ScreenManager.AddScreen(new CopyrightNoticeMusicScreen(),PlayerIndex.One);
		}
	}
}
