using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace SpriteLibrary.Effects
{
    /// <summary>
    /// Represents an effect, where a sprite is changed from one color to another.
    /// </summary>
    public class ColorFade : IEffect
    {
        private Sprite sprite;
        private float amount;
        private float steps;
        private bool useStepsInsteadOfTimeSpan;
        private float elapsedTimeSinceLastEffectUpdate;
        private float elapsedTime;
        protected Color startColor;
        protected Color endColor;
        private bool effectRuns;
        /// <summary>
        /// In time mode this is both the wait between updates and the duration that progress is
        /// measured against.
        /// </summary>
        private TimeSpan timespan = TimeSpan.Zero;


        /// <summary>
        /// Creates a new color fade effect
        /// </summary>
        /// <param name="effectBelongsToSprite">The associated sprite to this effect</param>
        /// <param name="startColor">The sprites start color</param>
        /// <param name="endColor">The sprites color after the fade</param>
        public ColorFade(Sprite effectBelongsToSprite, Color startColor, Color endColor)
        {
            sprite = effectBelongsToSprite;
            this.startColor = startColor;
            this.endColor = endColor;
        }

        #region Properties
        /// <summary>
        /// Gets this effects Sprite.
        /// </summary>
        public Sprite Sprite
        {
            get { return sprite; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts this effect with the given steps.
        /// </summary>
        /// <param name="effectSteps">The effect steps, the lower the faster</param>
        public void StartEffect (float effectSteps)
        {
            this.steps = effectSteps;
            this.useStepsInsteadOfTimeSpan = true;
            this.effectRuns = true;

            // The sprite jumps to the start colour at once, before any update.
            this.sprite.Color = this.startColor;

            // Starting one step in means the first update already moves: steps 4 gives amounts
            // 0.25, 0.5, 0.75, 1.
            this.amount = 1f / effectSteps;
        }

        /// <summary>
        /// Starts this effect with a specific Timespan.
        /// </summary>
        /// <param name="effectsTime">The effect time, the lower the faster</param>
        public void StartEffect ( TimeSpan effectsTime )
        {
            this.timespan = effectsTime;
            this.elapsedTime = 0;
            useStepsInsteadOfTimeSpan = false;
            effectRuns = true;
            this.sprite.Color = this.startColor;
        }

        /// <summary>
        /// Is this effect running?
        /// </summary>
        public bool EffectRuns
        {
            get { return effectRuns; }
        }

        /// <summary>
        /// Is called to update this effect.
        /// </summary>
        /// <param name="gameTime">The current GameTime</param>
        public void UpdateEffect(GameTime gameTime)
        {
            // Only update effect if it is running
            if ( this.effectRuns )
            {
                // Update effect using steps
                if ( this.useStepsInsteadOfTimeSpan )
                {
                    Color lerpedColor = Color.Lerp ( this.startColor, this.endColor, this.amount );

                    this.sprite.Color = lerpedColor;

                    // Stops only when the lerped colour matches the end colour byte for byte.
                    // Equal start and end colours stop it on the first update.
                    if ( lerpedColor == this.endColor )
                        this.effectRuns = false;

                    this.amount += 1f / this.steps;

                }

                // Update effect using timespan
                else
                {
                    this.elapsedTimeSinceLastEffectUpdate += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                    if ( this.elapsedTimeSinceLastEffectUpdate > this.timespan.TotalMilliseconds )
                    {
                        this.elapsedTime += this.elapsedTimeSinceLastEffectUpdate;

                        // The leftover time is dropped, so updates come at least timespan apart.
                        this.elapsedTimeSinceLastEffectUpdate = 0;

                        // Progress is elapsedTime over timespan, kept within 0 to 1: 250 ms of
                        // 1000 ms gives 0.25.
                        this.amount = MathHelper.Clamp ( this.elapsedTime / (float)this.timespan.TotalMilliseconds, 0, 1 );

                        Color lerpedColor = Color.Lerp ( this.startColor, this.endColor, this.amount );

                        this.sprite.Color = lerpedColor;

                        if ( lerpedColor == this.endColor )
                            this.effectRuns = false;
                    }
                }
            }
        }


        /// <summary>
        /// Aborts this effect.
        /// </summary>
        public void AbortEffect()
        {
            // The sprite keeps whatever colour it had reached.
            this.effectRuns = false;
        }

        #endregion
    }
}
