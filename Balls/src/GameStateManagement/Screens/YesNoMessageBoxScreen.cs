/*
 * A pop-up dialog that shows a message with a yes button and a no button over the screens beneath
 * it. It reports the choice through Accepted or Cancelled and then closes itself. Content is
 * loaded into its own ContentManagerSpriteSheet on activation and unloaded with the screen.
 * HandleInput passes taps to the buttons, whose ButtonMouseUp handlers raise the events; the
 * gamepad Back button also cancels. Button sizes and positions start at Vector2.Zero and are set
 * in Draw on every frame, which scales the text down to fit narrow viewports.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using GameStateManagement;
using SpriteSheetRuntime;
using SpriteLibrary;
using Microsoft.Xna.Framework.Input.Touch;
using Balls.UI;

namespace Balls.GameStateManagement.Screens
{
    /// <summary>
    /// Die Yes-No-MessageBox kann entweder bestätigt oder verneint werden
    /// </summary>
    internal class YesNoMessageBoxScreen : GameScreen
    {
        #region Fields
        string message;
        Texture2D gradientTexture;
        /// <summary>
        /// This screen owns it: it is created in ActivateScreenLoadContent and unloaded in
        /// UnloadScreenContent.
        /// </summary>
        ContentManagerSpriteSheet content;

        Balls.UI.Button yesButton;
        Balls.UI.Button noButton;

        InputAction menuCancel;
        #endregion

        #region Events

        /// <summary>
        /// Event
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        /// <summary>
        /// Event
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new YesNoMessageBoxScreen with the specified messageText.
        /// </summary>
        public YesNoMessageBoxScreen(string message)
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(0.2);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.2);

            // The gamepad Back button is checked in HandleInput as the cancel input.
            menuCancel = new InputAction(new Buttons[] { Buttons.Back }, null, true);
            // Only tap gestures are requested, which matches the tap check in HandleInput.
            EnabledGestures = GestureType.Tap;

            this.message = message;

            // Marked as a popup so the screens underneath stay visible; Draw darkens them.
            IsPopup = true;
        }

        public override void ActivateScreenLoadContent(bool instancePreserve)
        {
            // Load shared text effects.

            content = new SpriteSheetRuntime.ContentManagerSpriteSheet(ScreenManager.Game.Services, "Content");

            gradientTexture = content.Load<Texture2D>(@"UI\gradient");

            // The button sheet is loaded for IngameStrings.Culture.
            SpriteSheet messageBoxButtons = LocalizedAssets.Load<SpriteSheet>(@"UI\MessageBoxButtons", IngameStrings.Culture, content);

            // Size and position are zero here and are set each frame in Draw.
            yesButton = new Balls.UI.Button(messageBoxButtons, "YesButton", "YesButton_Hover", "YesButton_Pressed", "YesButton", Vector2.Zero, Vector2.Zero);

            noButton = new Balls.UI.Button(messageBoxButtons, "NoButton", "NoButton_Hover", "NoButton_Pressed", "NoButton", Vector2.Zero, Vector2.Zero);

            // The choice is raised when the button is released, not when it is pressed.
            yesButton.ButtonMouseUp += yesButton_Clicked;
            noButton.ButtonMouseUp   += noButton_Clicked;
        }

        public override void UnloadScreenContent()
        {
            content.Unload();
        }
        #endregion

        #region EventHandling

        /// <summary>
        /// Raises Accepted with player one, because the tap path has no player index, and then
        /// closes the dialog.
        /// </summary>
        void yesButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            if (Accepted != null)
                Accepted(this, new PlayerIndexEventArgs(PlayerIndex.One));

            ExitScreen();
        }

        void noButton_Clicked(ButtonSprite sender, TimeSpan mouseDownDwellTime)
        {
            if (Cancelled != null)
                Cancelled(this, new PlayerIndexEventArgs(PlayerIndex.One));

            ExitScreen();
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;

            // Handle gamepad controls
            if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Gamepad cancel reports the player who pressed Back, unlike the tap path, which
                // always reports player one.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }

            // Let the user click no or yes
            foreach (GestureSample gesture in input.Gestures)
            {
                // The loop stops after the first tap that a button handles. Because of the
                // short-circuit, the no button is not tested when yes handled the tap.
                if (gesture.GestureType == GestureType.Tap)
                {
                    // exits the screen if a button was pressed
                    if (yesButton.HandleTap(gesture.Position, gameTime) || noButton.HandleTap(gesture.Position, gameTime))
                        break;
                }
            }


        }

        /// <summary>
        /// Draws the message box
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            var spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            // Darkens the screens beneath to two thirds of the transition alpha, so full alpha 1
            // gives about 0.667.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2f / 3f);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);

            // Auto scaling
            int width, padding;
            float scale;
            // Centred first at the unscaled text size.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // padding is the border (16 px), width is the text width plus that padding on
            // both sides.
            width = padding = 16;
            width = width * 2 + (int)textSize.X;

            scale = 1f;
            // Example: text 700 px wide gives width 732. On a 480 px viewport, scale = 480/732 ≈
            // 0.656, width becomes about 480 and padding 10, and the text is centred again at its
            // scaled size.
            if (viewportSize.X < width)
            {
                scale = viewportSize.X / (width);

                width = (int)(width * scale);
                padding = (int)(padding * scale);

                textSize *= scale;

                textPosition.X = (viewportSize.X - textSize.X) / 2;
                textPosition.Y = (viewportSize.Y - textSize.Y) / 2;
            }

            // Both buttons share the width, with padding on the left, between them and on the
            // right. Integer division applies: width 480 and padding 10 give 225 each.
            float buttonWidth = (width - 3 * padding) / 2;
            yesButton.Size = ProportionalSize.GetProportionalSize(yesButton.SpriteSheet.SourceRectangle("YesButton"), buttonWidth, true);
            // Both buttons come from the same sheet, so yesButton.SpriteSheet also supplies the no
            // frame.
            noButton.Size = ProportionalSize.GetProportionalSize(yesButton.SpriteSheet.SourceRectangle("NoButton"), buttonWidth, true);



            // The box encloses the padded text plus one button height. It is moved up by half a
            // button height so the whole block stays centred.
            Rectangle rectangle = new Rectangle((int)textPosition.X - padding,
                                                (int)textPosition.Y - padding - ((int)yesButton.Size.Y / 2),
                                                (int)textSize.X + padding * 2,
                                                (int)textSize.Y + padding * 2 + (int)yesButton.Size.Y);


            Color color = Color.White * TransitionAlpha;


            // Fade the popup alpha during transitions.

            spriteBatch.Begin();

            // Draw gradient texture
            spriteBatch.Draw(gradientTexture, rectangle, color);

            // Move the text into the rectangle
            textPosition.Y = rectangle.Top + padding;

            // Uses the same scale applied to textSize above, so the drawn text fits the measured
            // box.
            spriteBatch.DrawString(font, message, textPosition, color,
                                   0,
                                   Vector2.Zero,
                                   scale,
                                   SpriteEffects.None,
                                   1f);

            // Buttons sit directly below the text, with yes at the left padding and no at the
            // right padding.
            yesButton.AbsolutePosition = new Vector2(rectangle.X + padding,
                           textPosition.Y + textSize.Y);

            noButton.AbsolutePosition = new Vector2(rectangle.X + rectangle.Width - noButton.Size.X - padding,
                           textPosition.Y + textSize.Y);

            // Buttons fade together with the dialog during transitions.
            yesButton.Color = Color.White * TransitionAlpha;
            noButton.Color = Color.White * TransitionAlpha;
            yesButton.Draw(spriteBatch, 1f);
            noButton.Draw(spriteBatch, 1f);


            spriteBatch.End();
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The buttons are updated each frame after the screen's own transition update.
            yesButton.Update(gameTime);
            noButton.Update(gameTime);

        }
        #endregion
    }
}
