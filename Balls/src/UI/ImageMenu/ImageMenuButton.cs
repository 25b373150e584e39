/*
 * Image menu button whose normal, hover and pressed looks are three named regions of one sprite
 * sheet texture, drawn at the given size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using GameStateManagement;
using GameStateManagement.ImageMenu;

using SpriteSheetRuntime;

namespace Balls.UI.ImageMenu
{
    public class ImageMenuButton : ImageButton
    {
        public ImageMenuButton(SpriteSheet spriteSheet, string spriteNameNormal, string spriteNameHover, string spriteNamePressed,Vector2 size)
            : base(true)
        {
            this.ImageTexture = spriteSheet.Texture;
            this.ImageSource = spriteSheet.SourceRectangle(spriteNameNormal);
            this.HoverImageSource = spriteSheet.SourceRectangle(spriteNameHover);
            this.PressedImageSource = spriteSheet.SourceRectangle(spriteNamePressed);
            this.Size = size;
        }
    }
}
