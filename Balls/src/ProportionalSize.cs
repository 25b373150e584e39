using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Balls
{
    /// <summary>
    /// berechnet Größen unter Beibehaltung des Seitenverhältnisses
    /// </summary>
    internal static class ProportionalSize
    {
        /// <summary>
        /// Gibt die proportionale Größe einer Textur zurück
        /// </summary>
        /// <param name="texture">Textur</param>
        /// <param name="value">neue Breite bzw. Höhe</param>
        /// <param name="horizontal">true, wenn value die Breite angibt</param>
        internal static Vector2 GetProportionalSize(Texture2D texture, float value, bool horizontal)
        {
            // Scales the other side by the same factor, so the aspect ratio stays; e.g. a 200x100
            // texture asked for width 50 gives factor 0.25 and size 50x25.
            Vector2 size;
            if (horizontal)
            {
                // A texture of width zero gives an infinite or NaN factor; the caller must pass a
                // non-empty texture.
                float factor = value / texture.Width;
                size = new Vector2(value, texture.Height * factor);
            }
            else
            {
                float factor = value / texture.Height;
                size = new Vector2(texture.Width * factor, value);
            }
            return size;
        }

        /// <summary>
        /// Gibt die proportionale Größe eines Rechtecks zurück
        /// </summary>
        /// <param name="oldSize">ursprüngliche Größe</param>
        /// <param name="newValue">neue Breite bzw. Höhe</param>
        /// <param name="horizontal">true, wenn newValue die Breite angibt</param>
        internal static Vector2 GetProportionalSize(Rectangle oldSize, float newValue, bool horizontal)
        {
            // Same rule as the texture overload; e.g. a 120x40 rectangle asked for height 20 gives
            // factor 0.5 and size 60x20.
            Vector2 size;
            if (horizontal)
            {
                // An empty rectangle (width or height zero) gives an infinite or NaN size.
                float factor = newValue / oldSize.Width;
                size = new Vector2(newValue, oldSize.Height * factor);
            }
            else
            {
                float factor = newValue / oldSize.Height;
                size = new Vector2(oldSize.Width * factor, newValue);
            }
            return size;
        }
    }
}
