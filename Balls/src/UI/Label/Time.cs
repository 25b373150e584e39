/*
 * Image label that shows a player's elapsed time as hours, minutes and seconds, refreshed from the
 * player on every draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Balls.UI.Label
{
    public class Time : ImageLabel
    {
        private Player player;

        public Time(Texture2D texture, SpriteFont font, Vector2 position, Player player, Vector2 imageOutputSize)
            : base(position, null, font, Color.White, texture, imageOutputSize)
        {
            // Colons must be escaped in a custom TimeSpan format, and hh is only the hours
            // component, so whole days are not shown; the text is set here as well because the
            // base receives null.
            Text = player.Time.ToString(@"hh\:mm\:ss");
            this.player = player;
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            Text = player.Time.ToString(@"hh\:mm\:ss");
            base.Draw(spriteBatch);
        }
    }
}
