using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using SpriteLibrary;
using SpriteSheetRuntime;

namespace Balls.UI.Toolbar
{
    /// <summary>
    /// Its size is taken from the toolbar's scaling, so the toolbar has to exist before the button
    /// is built.
    /// </summary>
    public class ToolbarButton : Button, IToolbarButton
    {
        #region Properties
        /// <summary>
        /// Gets the toolbar which is the parent of the ToolbarButton object
        /// </summary>
        public Toolbar Toolbar { get; private set; }
        

        /// <summary>
        /// Gets the Width of the toolbar button
        /// </summary>
        public float Width
        {
            get
            {
                // Width and Height are the scaled size the toolbar uses for layout, not the sprite
                // size.
                return this.Size.X;
            }
        }
        /// <summary>
        /// Gets the height of the toolbar button
        /// </summary>
        public float Height
        {
            get
            {
                return this.Size.Y;
            }
        }


        #endregion

        #region Initialization
        /// <summary>
        /// Initialisze a new toolbar button
        /// </summary>
        /// <param name="toolbar">Toolbar object in which that button is contained</param>
        /// <param name="spriteSheet">Spritesheet containing all button state spites</param>
        /// <param name="spriteNameButtonNormal">Name of the normal button texture</param>
        /// <param name="spriteNameButtonHover">Name of the the hover button texture</param>
        /// <param name="spriteNameButtonPressed">Name of the pressed button texture</param>
        /// <param name="spriteNameButtonDisabled">Name of the disabled button texture</param>
        public ToolbarButton(Toolbar toolbar, SpriteSheet spriteSheet, string spriteNameButtonNormal, string spriteNameButtonHover, string spriteNameButtonPressed,
            string spriteNameButtonDisabled) : 
            base(
                spriteSheet, spriteNameButtonNormal, spriteNameButtonHover, spriteNameButtonPressed, spriteNameButtonDisabled, 
                new Vector2(), 
                toolbar.GetScaledButtonSize(new Vector2(spriteSheet.SourceRectangle(spriteNameButtonNormal).Width, spriteSheet.SourceRectangle(spriteNameButtonNormal).Height))
                )
        {
            // The button is not added here; the caller has to pass it to Toolbar.AddToToolbar so
            // it gets a position.
            this.Toolbar = toolbar;
        }


        #endregion


    }
}
