/*
 * Shows a popup with a message and a single OK button, closed by tapping the button.
 * ActivateScreenLoadContent loads the textures into the screen's own content manager and wires the
 * button's mouse-up to okButton_Clicked. Each frame, Update advances the button, HandleInput
 * passes taps to it, and Draw lays out the box and the button. The layout is recomputed on every
 * Draw, so the button's size and position are only valid after the first Draw. A click raises
 * Accepted and then exits the screen.
 */
using System;

using GameStateManagement;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using Balls.UI;
using SpriteLibrary;
using SpriteSheetRuntime;

namespace Balls.GameStateManagement.Screens
{
    /// <summary>
    /// A popup message box screen, used to display a message
    /// that the user confirms with an OK button.
    /// </summary>
    class OkMessageBoxScreen : GameScreen
    {
        string message;
        Texture2D gradientTexture;
        /// <summary>
        /// Owned by this screen alone, so unloading it frees only this box's gradient and button
        /// sprites.
        /// </summary>
        ContentManagerSpriteSheet content;

        private Button okButton;

        /// <summary>
        /// Raised with PlayerIndex.One just before the screen starts to exit.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        InputAction menuCancel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OkMessageBoxScreen(string message)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            EnabledGestures = GestureType.Tap;

            this.message = message;

            // A popup leaves the screens beneath it drawn; Draw darkens them instead of hiding
            // them.
            IsPopup = true;
        }


        /// <summary>
        /// Loads graphics content for this screen and creates the OK button.
        /// </summary>
        public override void  ActivateScreenLoadContent(bool instancePreserve)
        {
            content = new ContentManagerSpriteSheet(ScreenManager.Game.Services, "Content");
            gradientTexture = content.Load<Texture2D>("UI\\gradient");

            SpriteSheet spriteSheet = LocalizedAssets.Load<SpriteSheet>("UI\\MessageBoxButtons", IngameStrings.Culture, content);
            // Position and size start at zero because Draw sets both on every frame from the
            // current message layout.
            okButton = new Button(spriteSheet, "OkButton","OkButton_Hover","OkButton_Pressed","OkButton",new Vector2(0),new Vector2(0));
            okButton.ButtonMouseUp += okButton_Clicked;            
           
        }

        public override void UnloadScreenContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Raising the event before ExitScreen lets handlers act while this screen is still in the
        /// screen list.
        /// </summary>
        void okButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            // Raise the accepted event, then exit the message box.
            if (Accepted != null)
                Accepted(this, new PlayerIndexEventArgs(PlayerIndex.One));

            ExitScreen();
        }


        /// <summary>
        /// Responds to user input, accepting the message box.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            foreach (GestureSample gesture in input.Gestures)
            {
                if ((gesture.GestureType == GestureType.Tap))
                {
                    // Stops at the first tap the button reports as handled, so extra taps in the
                    // same frame are ignored.
                    if(okButton.HandleTap(gesture.Position, gameTime))
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2.0f / 3);

            // Center the message text in the screen.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Centers the unscaled text; if the text is too wide, the block below recenters it
            // using the scaled size.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            int padding = 16;
            int totalWidth = 2 * padding + (int)textSize.X;
            float scale = 1;
            // Shrinks text, padding and width together so the box fits the viewport. For example,
            // text 600 wide in a 480 viewport gives totalWidth 632, scale about 0.76 and padding
            // 12.
            if (viewportSize.X < totalWidth)
            {
                scale = viewportSize.X / totalWidth;
                totalWidth = (int)(totalWidth * scale);
                padding    = (int)(padding * scale);

                textSize *= scale;
                textPosition.X = (viewportSize.X - textSize.X) / 2;
                textPosition.Y = (viewportSize.Y - textSize.Y) / 2;
            }

            // Uses integer division because totalWidth and padding are ints; text 200 wide gives
            // (232 - 48) / 2 = 92.
            float singleButtonWidth = (totalWidth - 3 * padding) / 2; // calculate button width
            okButton.Size = ProportionalSize.GetProportionalSize(okButton.SpriteSheet.SourceRectangle(okButton.SpriteNameButtonNormal), singleButtonWidth, true);
            // Raised by half the button height and made taller by the full button height, so the
            // text and the button fit inside while the box stays centered.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - padding,
                                                          (int)textPosition.Y - padding - ((int)okButton.Size.Y / 2),
                                                          (int)textSize.X + padding * 2,
                                                          (int)textSize.Y + padding * 2 + (int)okButton.Size.Y);
            Color color = Color.White * TransitionAlpha;
            spriteBatch.Begin();

            // Draw the background rectangle.
            spriteBatch.Draw(gradientTexture, backgroundRectangle, color); // gradient

            // Draw the message box text.
            textPosition.Y = backgroundRectangle.Top + padding;
            // Drawn with the same scale as textSize, so the text fills exactly the space measured
            // above.
            spriteBatch.DrawString(font, message, textPosition, color, 0, Vector2.Zero, scale, SpriteEffects.None, 1.0f);

            // Centered across the box and placed directly below the text.
            okButton.AbsolutePosition = new Vector2(backgroundRectangle.X + (totalWidth - okButton.Size.X) / 2, textPosition.Y + textSize.Y);
            okButton.Color = Color.White * TransitionAlpha;
            okButton.Draw(spriteBatch, 1);
            
            spriteBatch.End();
        }

        public override void  Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first, then the button updates its hover and pressed state,
            // which its Draw reads to pick a sprite.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);


            okButton.Update(gameTime);
        }
    }
}
