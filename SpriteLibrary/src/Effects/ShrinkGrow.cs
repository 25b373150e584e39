using System;
using Microsoft.Xna.Framework;

namespace SpriteLibrary.Effects
{
    public class ShrinkGrow : IEffect
    {
        public enum ShrinkGrowBehavior { Shrink, Grow }

        private Sprite sprite;
        private float steps = 1f;
        private bool useStepsInsteadOfTimeSpan;
        private float elapsedTimeSinceLastEffectUpdate;
        private ShrinkGrowBehavior behavior;
        private bool effectRuns;
        /// <summary>
        /// Used as the wait between steps, not the total duration. The default is a single tick.
        /// </summary>
        private TimeSpan timespan = new TimeSpan(1);

        /// <summary>
        /// Creates a new ShrinkGrow Effect
        /// </summary>
        /// <param name="effectBelongsToSprite">The associated Sprite</param>
        public ShrinkGrow(Sprite effectBelongsToSprite, ShrinkGrowBehavior behavior)
        {
            sprite = effectBelongsToSprite;
            this.behavior = behavior;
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

        /// <summary>
        /// Starts this effect with the given steps.
        /// </summary>
        /// <param name="effectSteps">The effect steps, the lower the faster</param>
        public void StartEffect(float effectSteps)
        {
            // Both modes reset Scale to its start, 1 for Shrink and 0 for Grow. The time mode keeps
            // the last steps value, which is 1 unless set before.
            this.steps = effectSteps;
            this.useStepsInsteadOfTimeSpan = true;
            this.effectRuns = true;

            if (this.behavior == ShrinkGrowBehavior.Shrink)
                this.sprite.Scale = 1;
            else if (this.behavior == ShrinkGrowBehavior.Grow)
                this.sprite.Scale = 0;
        }

        /// <summary>
        /// Starts this effect with a specific Timespan.
        /// </summary>
        /// <param name="effectsTime">The effect time, the lower the faster</param>
        public void StartEffect(TimeSpan effectsTime)
        {
            this.timespan = effectsTime;
            useStepsInsteadOfTimeSpan = false;
            effectRuns = true;

            if (this.behavior == ShrinkGrowBehavior.Shrink)
                this.sprite.Scale = 1;
            else if (this.behavior == ShrinkGrowBehavior.Grow)
                this.sprite.Scale = 0;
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
            if (effectRuns)
            {
                if (useStepsInsteadOfTimeSpan)
                {
                    if(this.behavior == ShrinkGrowBehavior.Shrink)
                    {
                        // Each update moves Scale by 1/steps: steps 4 goes 1, 0.75, 0.5, 0.25, 0
                        // and stops. Scale is not clamped, so it may end slightly past 0 or 1. A
                        // steps of 0 gives an infinite step and stops on the first update.
                        sprite.Scale -= 1f / steps;
                        if (sprite.Scale <= 0)
                            effectRuns = false;
                    }
                    else if(this.behavior == ShrinkGrowBehavior.Grow)
                    {
                        sprite.Scale += 1f / steps;
                        if (sprite.Scale >= 1)
                            effectRuns = false;
                    }
                }
                else
                {
                    this.elapsedTimeSinceLastEffectUpdate += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (this.elapsedTimeSinceLastEffectUpdate > this.timespan.TotalMilliseconds)
                    {
                        // The remainder is dropped, so steps come at least timespan apart: 10
                        // steps at 50 ms take at least half a second.
                        this.elapsedTimeSinceLastEffectUpdate = 0;
                        if(this.behavior == ShrinkGrowBehavior.Shrink)
                        {
                            sprite.Scale -= 1f / steps;
                            if (sprite.Scale <= 0)
                                effectRuns = false;
                        }
                        else if(this.behavior == ShrinkGrowBehavior.Grow)
                        {
                            sprite.Scale += 1f / steps;
                            if (sprite.Scale >= 1)
                                effectRuns = false;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Aborts this effect.
        /// </summary>
        public void AbortEffect()
        {
            // Scale stays wherever it had reached.
            effectRuns = false;
        }

        
    }
}
