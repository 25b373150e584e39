using Microsoft.Xna.Framework;

namespace SpriteLibrary.Effects
{
    /// <summary>
    /// Represents an fade effect
    /// </summary>
    public class Fade : ColorFade, IEffect
    {
        /// <summary>
        /// A fade-in or fade-out effect.
        /// </summary>
        public enum FadeBehavior { FadeIn, FadeOut }

        /// <summary>
        /// Creates a new fade effect.
        /// </summary>
        /// <param name="effectBelongsToSprite">The effect's associated sprite</param>
        /// <param name="fadeBehavior">FadeIn or FadeOut - does this effect fade in or fade out</param>
        public Fade(Sprite effectBelongsToSprite, FadeBehavior fadeBehavior)
            : base( effectBelongsToSprite, effectBelongsToSprite.Color, effectBelongsToSprite.Color )
        {
            // Start and end are the sprite's colour at construction, and one of them gets alpha 0.
            // Non-premultiplied alpha 0 zeroes RGB too, so fading in a white sprite runs from
            // (0,0,0,0) to (255,255,255,255).
            switch (fadeBehavior)
            {
                case FadeBehavior.FadeIn:
                    this.startColor = Color.FromNonPremultiplied((int)effectBelongsToSprite.Color.R, (int)effectBelongsToSprite.Color.G, (int)effectBelongsToSprite.Color.B, 0);
                    break;
                case FadeBehavior.FadeOut:
                    this.endColor = Color.FromNonPremultiplied((int)effectBelongsToSprite.Color.R, (int)effectBelongsToSprite.Color.G, (int)effectBelongsToSprite.Color.B, 0);
                    break;
            }
        }
    }
}
