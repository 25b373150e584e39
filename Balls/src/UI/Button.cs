using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpriteLibrary;
using SpriteSheetRuntime;

namespace Balls.UI
{
    /// <summary>
    /// Button that can be displayed in the main menu
    /// </summary>
    public class Button : ButtonSprite
    {
        #region Properties

        /// <summary>
        /// Gets the SpriteSheet object
        /// </summary>
        public SpriteSheet SpriteSheet { get; private set; }

        /// <summary>
        /// Gets the name of the spriteSheet texture for the normal button state
        /// </summary>
        public string SpriteNameButtonNormal { get; private set; }

        /// <summary>
        /// Gets the name of the spriteSheet texture for the button state when hoverd
        /// </summary>
        public string SpriteNameButtonHover { get; private set; }

        /// <summary>
        /// Gets the name of the spriteSheet texture for the button state when pressed
        /// </summary>
        public string SpriteNameButtonPressed { get; private set; }

        /// <summary>
        /// Gets the name of the spriteSheet texture for the button state when disabled
        /// </summary>
        public string SpriteNameButtonDisabled { get; private set; }

        /// <summary>
        /// Is true, when the sprite texture gets drawn with the needed updates depending on the current state
        /// </summary>
        public bool UsesSpriteSheet { get; private set; }
        #endregion

        #region Initialization

        /// <summary>
        /// Initialize a new button
        /// </summary>
        /// <param name="spriteSheet">Spritesheet containing all button state spites</param>
        /// <param name="spriteNameButtonNormal">Name of the normal button texture</param>
        /// <param name="spriteNameButtonHover">Name of the the hover button texture</param>
        /// <param name="spriteNameButtonPressed">Name of the pressed button texture</param>
        /// <param name="spriteNameButtonDisabled">Name of the disabled button texture</param>
        /// <param name="position">Button Posiiton from the upper left corner</param>
        /// <param name="size">Button size</param>
        public Button(SpriteSheet spriteSheet, string spriteNameButtonNormal, string spriteNameButtonHover, string spriteNameButtonPressed,
            string spriteNameButtonDisabled, Vector2 position, Vector2 size)
            : base(position, spriteSheet.Texture)
        {
            // The sprite names are kept so Draw can pick the source rectangle that matches the
            // current state.
            this.SpriteSheet = spriteSheet;
            this.SpriteNameButtonNormal = spriteNameButtonNormal;
            this.SpriteNameButtonHover = spriteNameButtonHover;
            this.SpriteNameButtonPressed = spriteNameButtonPressed;
            this.SpriteNameButtonDisabled = spriteNameButtonDisabled;

            // Size is the drawn size in pixels and may differ from the sprite's own size; Draw
            // stretches the sprite to fit.
            Size = size;

                        
            // Origin is the sprite's center, so the position is the button's middle and not its
            // top-left corner.
            Origin = new Vector2(spriteSheet.SourceRectangle(spriteNameButtonNormal).Width / 2f,
                spriteSheet.SourceRectangle(spriteNameButtonNormal).Height / 2f); // position from middle!

            UsesSpriteSheet = true;
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Draws the button
        /// </summary>
        /// <param name="spriteBatch">Spritebatch, used for drawing</param>
        /// <param name="layerDepth">Draw layer depth</param>
        public virtual void Draw(SpriteBatch spriteBatch, float layerDepth)
        {
            // The destination starts at Center and, with the centered Origin, the sprite is drawn
            // around that point.
            Rectangle bounds = new Rectangle((int)Center.X, (int)Center.Y, (int)(Size.X * Scale), (int)(Size.Y * Scale));


            string drawTextureName = SpriteNameButtonNormal;
            // Origin is reset for every state because the sprites in the sheet can differ in size.
            Origin = new Vector2(SpriteSheet.SourceRectangle(SpriteNameButtonNormal).Width / 2f,
                SpriteSheet.SourceRectangle(SpriteNameButtonNormal).Height / 2f); 
            // Default sprite

            if (Enabled)
            {
                // While enabled and not hovered, the normal sprite set above is used.
                if (mouseHovers)
                {
                    if (mouseIsPressed)
                    {
                        drawTextureName = SpriteNameButtonPressed;
                        Origin = new Vector2(SpriteSheet.SourceRectangle(SpriteNameButtonPressed).Width / 2f,
                            SpriteSheet.SourceRectangle(SpriteNameButtonPressed).Height / 2f); // position from middle!
                    }
                    else
                    {
                        drawTextureName = SpriteNameButtonHover;
                        Origin = new Vector2(SpriteSheet.SourceRectangle(SpriteNameButtonHover).Width / 2f,
                            SpriteSheet.SourceRectangle(SpriteNameButtonHover).Height / 2f); // position from middle!
                    }
                }
                
            }
            else
            {
                drawTextureName = this.SpriteNameButtonDisabled;
                Origin = new Vector2(SpriteSheet.SourceRectangle(SpriteNameButtonDisabled).Width / 2f,
                            SpriteSheet.SourceRectangle(SpriteNameButtonDisabled).Height / 2f); // position from middle!
            }

            // This is the source rectangle in the sheet, not the place on screen.
            Rectangle drawDestRect = this.SpriteSheet.SourceRectangle(drawTextureName);
            spriteBatch.Draw(this.SpriteSheet.Texture, bounds, drawDestRect, Color, Rotation,
                    Origin, SpriteEffects.None, layerDepth);
        }

        #endregion

    }
}
