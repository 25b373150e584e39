#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace SpriteLibrary
{
	/// <summary>
	/// Plays an animation from rectangular cutouts of the specified image.
    /// Each cutout has the size of a single frame. Cutouts are taken from left to right.
    /// Subscribe to the AnimationEnded event to be notified when a non-looping animation ends.
	/// </summary>
	public class AnimatedSprite : Sprite
	{
        private float timer;
        private Point currentRowColumn;
        public delegate void AnimationEndedEventHandler(object sender, Animation animation);
        protected Rectangle recAnimationSource;
        public event AnimationEndedEventHandler AnimationEnded;

        public bool Animating { get; set; }

        public Animation Animation { get; private set; }

        public AnimatedSprite(Animation animation, Vector2 position)
            : this(animation.Texture, position,
                new Vector2(animation.SizeOfSingleFrame.X, animation.SizeOfSingleFrame.Y),
                animation.FramesPerRowColumn,
                animation.AnimationTime,
                animation.Loop)
        { }

        public AnimatedSprite(Animation animation, Vector2 position, Vector2 size)
            : this(animation.Texture, position,
            size,
            animation.FramesPerRowColumn,
            animation.AnimationTime,
            animation.Loop)
        { }

        /// <summary>
        /// Frame size is the sheet size divided by the frame counts using integer division, e.g.
        /// 256 wide over 3 columns gives 85.
        /// </summary>
        public AnimatedSprite(Texture2D animationTexture, Vector2 position, Point framesPerRowColumn, float animationTime, bool loop)
            : this(animationTexture, position,
                new Vector2(animationTexture.Width / framesPerRowColumn.X, animationTexture.Height / framesPerRowColumn.Y),
                framesPerRowColumn,
                animationTime,
                loop)
        { }

        public AnimatedSprite(Texture2D animationTexture, Vector2 position, Vector2 size, Point framesPerRowColumn, float animationTime, bool loop)
            : base(animationTexture, position, size)
        {
            // The sprite always builds its own Animation with an empty name, even when created
            // from an existing one.
            Animation = new Animation("", animationTexture, framesPerRowColumn, animationTime, loop);
            Animating = false;
            recAnimationSource = new Rectangle(0, 0, Animation.SizeOfSingleFrame.X, Animation.SizeOfSingleFrame.Y);
            currentRowColumn = new Point(1, 1);
            // The origin is the centre of one frame, so rotation turns around the frame centre
            // rather than the sheet centre.
            spriteOrigin = new Vector2(Animation.SizeOfSingleFrame.X / 2f, Animation.SizeOfSingleFrame.Y / 2f);
        }

        public void StartAnimation()
        {
            Animating = true;
        }

        public void StopAnimation()
        {
            Animating = false;
        }

        public virtual void ResetAnimation()
        {
            // Rewinds to the first cutout without changing Animating, so a playing animation
            // continues from the start.
            timer = 0;
            recAnimationSource.X = 0;
            recAnimationSource.Y = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            UpdateAnimationSourceRectangle(gameTime);      
        }

        public virtual void UpdateAnimationSourceRectangle(GameTime gameTime)
        {
            if (Animating)
            {
                // Elapsed seconds pile up only while animating; stopping keeps the timer and the
                // current cutout.
                timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
				//Frame time elapsed, advance to the next frame, loop or stop and fire event
                if (timer > Animation.AnimationTime)
                {
                    // The timer restarts at zero, so any time beyond the threshold is dropped
                    // rather than carried into the next frame.
                    timer = 0;
					recAnimationSource.X += Animation.SizeOfSingleFrame.X;
					// Moves one frame width to the right; the checks below decide whether that ran
					// past the row or the whole sheet.
					if (recAnimationSource.Right > Animation.Texture.Width)
                    {
						recAnimationSource.X = 0;
						// Moves down a row only while the next row still lies inside the texture.
						if (recAnimationSource.Bottom + recAnimationSource.Height <= Animation.Texture.Height)
							recAnimationSource.Y += recAnimationSource.Height;
						// Past the last frame: a looping animation restarts at the top-left
						// cutout, otherwise it stays on the last frame, listeners are told and
						// playback stops.
						else if (Animation.Loop)
							recAnimationSource.Y = 0;
						else
						{
							recAnimationSource.X = Animation.SizeOfSingleFrame.X * (Animation.FramesPerRowColumn.X - 1);
							OnAnimationEnded(this, Animation);
							Animating = false;
						}
                    }
                }
            }
        }

        protected void OnAnimationEnded(object obj, Animation anim)
        {
            // Checks for subscribers first, since raising an event with none throws.
            if (AnimationEnded != null)
                AnimationEnded(this, Animation);
        }

		public override void Draw(SpriteBatch spriteBatch)
		{
			// Layer depth 1 places the sprite at the back when the batch sorts by depth.
			Draw(spriteBatch, 1);
        }

		public override void Draw(SpriteBatch spriteBatch, float layerDepth)
		{
			// Size times Scale is cut to whole pixels when the destination rectangle is built.
			Rectangle rec = new Rectangle((int)Center.X, (int)Center.Y, (int)(Size.X * Scale), (int)(Size.Y * Scale));
			spriteBatch.Draw(Animation.Texture, rec, recAnimationSource, Color, Rotation, spriteOrigin, SpriteEffects.None, layerDepth);
		}

    }
}
