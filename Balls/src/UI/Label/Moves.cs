/*
 * An image label that shows the player's move count, formatted with IngameStrings.Moves. The text
 * is rebuilt on every Draw, so changes to player.Moves show up without any other call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Balls.UI.Label
{
    public class Moves : ImageLabel
    {
        private Player player;

        public Moves(Texture2D texture, SpriteFont font, Vector2 position, Player player, Vector2 imageOutputSize)
            : base(position, null, font,
                Color.White, texture, imageOutputSize)
        {
            this.player = player;
            Text = string.Format(IngameStrings.Moves,player.Moves);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Text = string.Format(IngameStrings.Moves, player.Moves);
            base.Draw(spriteBatch);
        }
    }
}
