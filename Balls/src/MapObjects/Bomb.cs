/*
 * Models a bomb tile whose sprite frame is named after its countdown value. Each call to minus
 * steps the countdown toward Zero and reports when it was already there. The position is kept in
 * tile coordinates for IElement. IsStatic is never assigned, so it stays false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SpriteSheetRuntime;

namespace Balls.MapObjects
{
    public class Bomb : MovingSprite, Interfaces.IElement
    {
        private Constants.BombCountdown count;
        private Point pos;
        private bool isStatic;

        #region IElement variables and properties

        public Constants.BombCountdown BombCount {
            get {
                return count;
            }
        }

        #endregion

        public Bomb(Point position, Constants.BombCountdown bombCount, SpriteSheet bombSpriteSheet)
            : base(bombSpriteSheet, bombCount.ToString(), position) {
            this.Position = position;
            this.count = bombCount;
        }

        public Bomb(int x, int y, Constants.BombCountdown bombCount, SpriteSheet bombSpriteSheet)
            : this(new Point(x, y), bombCount, bombSpriteSheet) { }

        /// <summary>
        /// Returns false after a decrement and true only when the count was already Zero. A count
        /// one above Zero drops to Zero and returns false; the next call returns true. The frame
        /// name is refreshed in both branches.
        /// </summary>
        public bool minus()
        {
            if (this.count > Constants.BombCountdown.Zero)
            {
                this.count--;

                // The frame name follows the enum name, so the sheet needs one frame per countdown
                // value that is reached.
                this.spriteName = count.ToString();

                return false;
            }
            else
            {
                this.spriteName = count.ToString();

                return true;
            }
        }
        # region IElement

        public Point Position
        {
            get
            {
                return pos;
            }
            set
            {
                pos = value;
            }
        }

        public bool IsStatic
        {
            get
            {
                return isStatic;
            }
        }

        #endregion
    }
}
