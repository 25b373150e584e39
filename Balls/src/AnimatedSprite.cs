/*
 * Plays a frame animation whose frames are named regions of one sprite sheet. The base class gets
 * a one-tile Animation over the whole sheet texture, which carries only the timing and loop
 * settings. The source rectangle is then taken from spriteNames by UpdateAnimationSourceRectangle
 * as time passes. The tile-position constructor and GetAbsolutePositionFromTileMapPosition turn
 * grid cells into screen coordinates with the same StandardDimension and Offset formula.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SpriteLibrary;
using SpriteSheetRuntime;

namespace Balls
{
    /// <summary>
    /// erweitert die SpriteLibrary.AnimatedSprite um die Skalierbarkeit im Vollbild-Modus
    /// </summary>
    public class AnimatedSprite : SpriteLibrary.AnimatedSprite
    {
        #region Fields
        protected SpriteSheet spriteSheet;
        protected string[] spriteNames;

        /// <summary>
        /// Seconds since the last frame change. It is set to zero at each step, so any time beyond
        /// AnimationTime is dropped rather than carried over.
        /// </summary>
        private float timer;
        /// <summary>
        /// Index into spriteNames of the frame currently shown.
        /// </summary>
        private int frame;
        #endregion

        #region Initialization
        public AnimatedSprite(SpriteSheet spriteSheet, string[] spriteNames, Vector2 position, Vector2 size, float animationTime, bool loop)
            : base(new Animation("SpriteSheet", spriteSheet.Texture, new Point(1, 1), animationTime, loop), position, size)
        {
            this.spriteSheet = spriteSheet;

            // Pfad der Objekte festlegen
            this.spriteNames = spriteNames;
            // The origin is computed once from the centre of the first frame and is not updated
            // when later frames are shown.
            spriteOrigin = new Vector2(spriteSheet.SourceRectangle(spriteNames[0]).Width / 2f, spriteSheet.SourceRectangle(spriteNames[0]).Height / 2f);

            recAnimationSource = spriteSheet.SourceRectangle(spriteNames[0]);
            frame = 0;
        }

        /// <summary>
        /// Example: tile (2, 3) with StandardDimension (64, 64) and Offset (10, 20) gives position
        /// (138, 212), and the sprite is one tile in size.
        /// </summary>
        public AnimatedSprite(SpriteSheet spriteSheet, string[] spriteNames, Point tileMapPosition, float animationTime, bool loop)
            : this(spriteSheet, spriteNames,
                new Vector2(tileMapPosition.X * Constants.StandardDimension.X + Constants.Offset.X,
                            tileMapPosition.Y * Constants.StandardDimension.Y + Constants.Offset.Y),
                            Constants.StandardDimension,
                            animationTime,
                            loop)
              {
              }
        #endregion

        #region Updating

        /// <summary>
        /// Only the counters are reset here; recAnimationSource is not set back to the first frame.
        /// </summary>
        public override void ResetAnimation()
        {
            // reset timer and frame
            timer = 0f;
            frame = 0;
        }

        public override void UpdateAnimationSourceRectangle(GameTime gameTime)
        {
            if (Animating)
            {
                timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The comparison is strict. With AnimationTime 0.1 and 60 updates per second, the
                // frame changes on about the seventh update.
                if (timer > Animation.AnimationTime)
                {
                    timer = 0f;

                    if (frame < spriteNames.Length - 1)
                    {
                        frame++;
                        recAnimationSource = spriteSheet.SourceRectangle(spriteNames[frame]);
                    }
                    else
                    {
                        if (Animation.Loop)
                        {
                            frame = 0;
                            recAnimationSource = spriteSheet.SourceRectangle(spriteNames[0]);
                        }
                        else
                        {
                            // A non-looping animation keeps its last frame. Clearing Animating
                            // stops later updates from entering this block, so the end event fires
                            // once.
                            OnAnimationEnded(this, Animation);
                            Animating = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region Position
        /// <summary>
        /// Berechnet die Bildschirm-Koordinaten aus der Kachelposition
        /// </summary>
        /// <returns></returns>
        public Vector2 GetAbsolutePositionFromTileMapPosition(Point pos)
        {
            return new Vector2(pos.X * Constants.StandardDimension.X + Constants.Offset.X,
                pos.Y * Constants.StandardDimension.Y + Constants.Offset.Y);
        }
        #endregion
    }
}
