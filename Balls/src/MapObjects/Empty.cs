/*
 * Marks an unused cell of the level's tile map: it holds only a position and always reports itself
 * static, and the gameplay screen skips these cells when passing the camera matrix, casting every
 * other cell to a sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Balls.MapObjects.Interfaces;

namespace Balls.MapObjects
{
    /// <summary>
    /// Repräsentiert eine leere Position im Level (Map) (kein Sprite notwendig)
    /// </summary>
    public class Empty:IElement
    {
        private Point pos;

        #region IElement-Properties

        public Point Position
        {
            get { return this.pos; }
            set { this.pos = value; }
        }
        public bool IsStatic
        {
            get { return true; }
        }

        #endregion

        #region Constructor

        public Empty(Point position)
        {
            this.Position = position;
        }

        public Empty(int x, int y)
        {
            this.Position = new Point(x, y);
        }
#endregion
    }
}
