/*
 * Models a warp tile that is linked to a partner warp and can hold one element. A lone warp is its
 * own partner; createTwoWarpFields links two warps to each other. Draw spins the sprite and tints
 * it DodgerBlue when either warp of the pair is hovered. What Draw adds depends on whether the
 * partner holds something. If the partner is empty, Draw renders this warp's own content at depth
 * 0.2. If the partner is filled, Draw puts an "Overlay" frame on top instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SpriteSheetRuntime;

namespace Balls.MapObjects
{
    public class Warp : Sprite, Interfaces.IElement, Interfaces.IElementContainer
    {
        /// <summary>
        /// Defaults to this warp itself, so partner is never null when Draw reads it.
        /// </summary>
        private Warp partner;
        private bool hover;

        #region IElement variables and properties

        private Point pos;

        public Warp warpPartner
        {
            get
            {
                return partner;
            }
            set
            {
                partner = value;
            }
        }
        

        #endregion

        #region IElementContainer variables and properties

        /// <summary>
        /// Starts as an Empty at the warp's own position.
        /// </summary>
        private Interfaces.IElement fillElement;
        
        #endregion

        private bool isStatic = true;

        public Warp(Point position, SpriteSheet warpsSpriteSheet)
            : base(warpsSpriteSheet, "Warp", position) {
            this.warpPartner = this;
            this.Position = position;
            this.filledWith = new Empty(Position);
            addEvents();
        }

        public Warp(int x, int y, SpriteSheet warpsSpriteSheet)
            : this(new Point(x, y), warpsSpriteSheet) { }

        private void addEvents()
        {
            this.MouseHover += Sprite_MouseHover;
        }

        private void Sprite_MouseHover(object sender, bool hover)
        {
            this.hover = hover;
        }

        /// <summary>
        /// Returns the two new warps, each linked to the other and each starting empty.
        /// </summary>
        public static Warp[] createTwoWarpFields(Point pos1, Point pos2, SpriteSheet warpsSpriteSheet)
        {
            Warp pWarp  = new Warp(pos1, warpsSpriteSheet);
            Warp pWarp2 = new Warp(pos2, warpsSpriteSheet);

            pWarp.warpPartner   = pWarp2;
            pWarp2.warpPartner  = pWarp;

            Warp[] retval = new Warp[2];

            retval[0] = pWarp;
            retval[1] = pWarp2;

            return retval;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Adds 0.1 radians per Draw call, so the spin speed follows the frame rate.
            Rotation += 0.1f;

            // Branches on the partner's fill state, not this warp's own.
            if (!partner.isFilled)
            {
                if (hover)
                {
                    base.Draw(spriteBatch, Color.DodgerBlue);
                }
                else if (warpPartner.hover)
                {
                    base.Draw(spriteBatch, Color.DodgerBlue);
                }
                else
                {
                    base.Draw(spriteBatch);
                }

                if (!(filledWith is Empty))
                {
                    // Any content other than Empty must be a MovingSprite, or this cast throws.
                    MovingSprite ms = (MovingSprite)filledWith;
                    ms.Draw(spriteBatch, 0.2f);
                }
            }
            else
            {
                if (hover)
                {
                    base.Draw(spriteBatch, Color.DodgerBlue);
                }
                else if (warpPartner.hover)
                {
                    base.Draw(spriteBatch, Color.DodgerBlue);
                }
                else
                {
                    base.Draw(spriteBatch);
                }
                // The overlay uses the unscaled Size and layer depth 0, unlike the base frame's
                // depth of 1.
                Rectangle bounds = new Rectangle((int)this.Center.X, (int)this.Center.Y, (int)Size.X, (int)Size.Y);

                Rectangle source = spriteSheet.SourceRectangle("Overlay");
                spriteBatch.Draw(spriteSheet.Texture, bounds, source, Color.White, 0.0f, spriteOrigin, SpriteEffects.None, 0);
            }
        }

        #region IElement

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

        #region IElementContainer

        /// <summary>
        /// A null content also counts as filled, because null is not Empty.
        /// </summary>
        public bool isFilled
        {
            get
            {
                bool result = false;
                if (this.filledWith is Empty)
                {
                    result = false;
                }
                else 
                {
                    result = true;
                }
                return result;
            }
        }

        public Interfaces.IElement filledWith
        {
            get
            {
                return fillElement;
            }
            set
            {
                fillElement = value;
            }
        }


        #endregion
    }
}
