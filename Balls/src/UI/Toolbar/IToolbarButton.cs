using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Balls.UI.Toolbar
{
    /// <summary>
    /// This interface describes an item (e.g. a Toolbar Button), which is to have a defined Width and Height, Size (Vector2), absolutePosition in which the button was drawn, and 
    /// of course, which toolbar is the owner.
    /// </summary>
    public interface IToolbarButton
    {
        /// <summary>
        /// A button belongs to a single toolbar; Width and Height give its extent, and
        /// AbsolutePosition records where it was last drawn.
        /// </summary>
        Toolbar Toolbar { get; }
        float Width { get; }
        float Height { get; }
        Vector2 AbsolutePosition { get; set; }
        Vector2 Size { get; }
    }
}
