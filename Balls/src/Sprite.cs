/*
 * Binds a library sprite to one named frame of a sprite sheet and places it on a tile grid. Tile
 * (x, y) maps to pixels through StandardDimension and Offset. Drawing centers the frame on Center,
 * using an origin at half the frame size, and applies Scale and Rotation. MovingSprite adds
 * tile-to-tile movement and shrink, grow or fade effects. Move records a direction and target.
 * Each Update then steps AbsolutePosition toward the target and clears IsMoving one update after
 * arriving.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SpriteLibrary.Effects;
using SpriteSheetRuntime;

namespace Balls
{
    public class Sprite : SpriteLibrary.Sprite
    {
        protected SpriteSheet spriteSheet;
        /// <summary>
        /// Protected and mutable so subclasses can switch frames, as Bomb does when its count
        /// changes.
        /// </summary>
        protected string spriteName;

        public Sprite(SpriteSheet spriteSheet, String spriteName, Vector2 position, Vector2 dimensions)
            : base(spriteSheet.Texture, position, dimensions)
        {
            this.spriteSheet = spriteSheet;
            this.spriteName = spriteName;
            // The origin is half the frame's source size. Drawn at Center, this puts the frame's
            // middle on Center.
            this.spriteOrigin = new Vector2(spriteSheet.SourceRectangle(spriteName).Width / 2f, spriteSheet.SourceRectangle(spriteName).Height / 2f);
        }

        /// <summary>
        /// With StandardDimension 48×48 and Offset (10, 20), tile (2, 3) lands at pixel (106, 164).
        /// </summary>
        public Sprite(SpriteSheet spriteSheet, String spriteName, Point tileMapPosition)
            : this(spriteSheet, spriteName, new Vector2((tileMapPosition.X * Constants.StandardDimension.X) + Constants.Offset.X, (tileMapPosition.Y * Constants.StandardDimension.Y) + Constants.Offset.Y), Constants.StandardDimension) { }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            this.Draw(spriteBatch, this.Color);
        }

        public virtual void Draw(SpriteBatch spriteBatch, Color color)
        {
            // The destination starts at Center truncated to whole pixels and is scaled by Scale;
            // the origin then centers it.
            Rectangle bounds = new Rectangle((int)this.Center.X, (int)this.Center.Y, (int)(Size.X * Scale), (int)(Size.Y * Scale));
            Rectangle source = spriteSheet.SourceRectangle(spriteName);
            spriteBatch.Draw(spriteSheet.Texture, bounds, source, color, Rotation, spriteOrigin, SpriteEffects.None, 1);
		}
        
        public virtual void Draw(SpriteBatch spriteBatch, float layerDepth)
        {
            Rectangle bounds = new Rectangle((int)this.Center.X, (int)this.Center.Y, (int)(Size.X * Scale), (int)(Size.Y * Scale));
            Rectangle source = spriteSheet.SourceRectangle(spriteName);
            spriteBatch.Draw(spriteSheet.Texture, bounds, source, this.Color, Rotation, spriteOrigin, SpriteEffects.None, layerDepth);
        }

        /// <summary>
        /// Uses the same tile-to-pixel mapping as the tile-position constructor.
        /// </summary>
        public Vector2 GetAbsolutePositionFromTileMapPosition(Point pos)
        {
            return new Vector2((pos.X * Constants.StandardDimension.X) + Constants.Offset.X, (pos.Y * Constants.StandardDimension.Y) + Constants.Offset.Y);
        }
    }

    public class MovingSprite : Sprite
    {
        /// <summary>
        /// Holds the tile delta, not a unit vector, so a two-tile move yields (2, 0) and twice the
        /// per-update step.
        /// </summary>
        private Vector2 movementDirection;
        private Vector2 endMovementPosition;
        private ShrinkGrow shrinkGrowEffect;
        private Fade fadeOutEffect;

        public enum Effect
        {
            None = 1,
            Appear = 2,
            Disappear = 3,
            FadeOut = 4
        }

        public MovingSprite(SpriteSheet spriteSheet, String spriteName, Point tileMapPosition)
            : base(spriteSheet, spriteName, tileMapPosition)
        {
            this.IsMoving = false;
        }

        /// <summary>
        /// Set by Move and cleared only by Update, once the sprite sits exactly on the target.
        /// </summary>
        public bool IsMoving { get; private set; }

        /// <summary>
        /// True while either effect still runs. Finished effects are kept, not cleared, and report
        /// not running.
        /// </summary>
        public bool IsAnimating
        {
            get
            {
                bool result = false;

                if (shrinkGrowEffect != null)
                    result |= shrinkGrowEffect.EffectRuns;
                if (fadeOutEffect != null)
                    result |= fadeOutEffect.EffectRuns;

                return result;
            }
        }

        public void Move(Point elementMovedFrom, Point elementMovedTo)
        {
            movementDirection = new Vector2(elementMovedTo.X - elementMovedFrom.X, elementMovedTo.Y - elementMovedFrom.Y);
            endMovementPosition = this.GetAbsolutePositionFromTileMapPosition(elementMovedTo);
            this.IsMoving = true;
        }

        public void Move(Point elementMovedFrom, Point elementMovedTo, Effect effectDuringMovement)
        {
            this.Move(elementMovedFrom, elementMovedTo);
            this.Animate(effectDuringMovement);
        }
        public void Animate(Effect animationEffect)
        {
            // Numerically equals the update count of a one-tile horizontal move: a width of 48 at
            // speed 4 gives 12.
            float effectDuration = Constants.StandardDimension.X / Constants.MovementSpeed;
            switch (animationEffect)
            {
                case Effect.Appear:
                    shrinkGrowEffect = new ShrinkGrow(this, ShrinkGrow.ShrinkGrowBehavior.Grow);
                    shrinkGrowEffect.StartEffect(effectDuration);
                    break;
                case Effect.Disappear:
                    shrinkGrowEffect = new ShrinkGrow(this, ShrinkGrow.ShrinkGrowBehavior.Shrink);
                    shrinkGrowEffect.StartEffect(effectDuration);
                    break;
                case Effect.FadeOut:
                    fadeOutEffect = new Fade(this, Fade.FadeBehavior.FadeOut);
                    fadeOutEffect.StartEffect(effectDuration);
                    break;
                case Effect.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Divides the pixel distance between the two tiles by the per-update step. Two tiles of 48
        /// at direction (2, 0) and speed 4 give 96 / 8 = 12.
        /// </summary>
        private float CalculateSteps(Point elementMovedFrom, Point elementMovedTo)
        {
            Vector2 positionsMovedPerUpdate = Vector2.Multiply(movementDirection, Constants.MovementSpeed);
            float distanceLeft = Vector2.Distance(this.GetAbsolutePositionFromTileMapPosition(elementMovedTo), this.GetAbsolutePositionFromTileMapPosition(elementMovedFrom));
            return distanceLeft / positionsMovedPerUpdate.Length();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Effects advance before movement, every update, whether or not the sprite is moving.
            if (shrinkGrowEffect != null)
                shrinkGrowEffect.UpdateEffect(gameTime);
            if (fadeOutEffect != null)
                fadeOutEffect.UpdateEffect(gameTime);

            if (this.IsMoving)
            {
                float distance = Vector2.Distance(endMovementPosition, this.AbsolutePosition);
                if (distance > 0)
                {
                    // Takes a full step while more than one step remains, then snaps to the target
                    // so it never overshoots. With 5 pixels left and a step of 4, it moves 4, then
                    // snaps the last 1. IsMoving is cleared on the following update.
                    if (distance > movementDirection.Length() * Constants.MovementSpeed)
                    {
                        Vector2 positionMovedPerUpdate = Vector2.Multiply(movementDirection, Constants.MovementSpeed);
                        this.AbsolutePosition += positionMovedPerUpdate;
                    }
                    else
                        this.AbsolutePosition = endMovementPosition;
                }
                else
                    this.IsMoving = false;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Moving sprites draw at layer depth 0.1 instead of the base depth 1.
            base.Draw(spriteBatch, 0.1f);
        }
    }
}
