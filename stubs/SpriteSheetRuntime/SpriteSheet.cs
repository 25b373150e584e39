// Stand-in for the SpriteSheetRuntime library, which is not to be had: written from its callers.
// A sprite sheet is one texture holding many named sprites, each a rectangle in that texture.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    public class SpriteSheet
    {
        private readonly Dictionary<string, Rectangle> spriteRectangles;

        public SpriteSheet(Texture2D texture, Dictionary<string, Rectangle> spriteRectangles)
        {
            Texture = texture;
            this.spriteRectangles = spriteRectangles;
        }

        public Texture2D Texture { get; private set; }

        /// <summary>
        /// The number of sprites in the sheet.
        /// </summary>
        public int Count
        {
            get { return spriteRectangles.Count; }
        }

        /// <summary>
        /// The rectangle of the named sprite in Texture; names are case-sensitive.
        /// </summary>
        public Rectangle SourceRectangle(string spriteName)
        {
            Rectangle rectangle;

            if (!spriteRectangles.TryGetValue(spriteName, out rectangle))
                throw new KeyNotFoundException("The sprite sheet holds no sprite named '" + spriteName + "'.");

            return rectangle;
        }
    }
}
