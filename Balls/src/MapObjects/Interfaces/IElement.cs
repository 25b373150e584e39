using Microsoft.Xna.Framework;

namespace Balls.MapObjects.Interfaces
{
    /// <summary>
    /// A map element placed on a grid cell; IsStatic separates fixed pieces from moving ones.
    /// </summary>
    public interface IElement
    {   
        /// <summary>
        /// Dictates the relative position of an element to the grid, e.g. (1,2)
        /// </summary>
        Point Position { get; set; } 
        /// <summary>
        /// Determines whether an object was defined as static (e.g. for Wall, which acts without instructions compared to a ball, which does move around). <br/>
        /// This is used to implement some logic in the map.
        /// </summary>
        bool IsStatic { get; }
    }
}
