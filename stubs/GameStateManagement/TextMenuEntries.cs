// Stand-in for the GameStateManagement library, which is not to be had: written from its callers.
// The entries of a TextMenuScreen: selectable or plain text (Label), a spacer (Separator) and a
// picture (Image), laid out by the screen in one centred column.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement.TextMenu
{
    public abstract class MenuEntry
    {
        /// <summary>
        /// Where the entry was last laid out: the width of the menu column, the height of the entry.
        /// </summary>
        internal Rectangle Bounds { get; set; }

        /// <summary>
        /// The unscaled size of the entry.
        /// </summary>
        internal abstract Vector2 Measure(SpriteFont font);

        internal abstract void Draw(SpriteBatch spriteBatch, SpriteFont font, float scale, float alpha, bool highlighted);
    }

    /// <summary>
    /// A line of text; when selectable, a tap on it raises Selected.
    /// </summary>
    public class Label : MenuEntry
    {
        public Label(string text, TextMenuScreen screen)
            : this(text, screen, true)
        {
        }

        public Label(string text, TextMenuScreen screen, bool isSelectable)
        {
            Text = text;
            IsSelectable = isSelectable;
            Color = Color.White;
        }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// May hold several lines.
        /// </summary>
        public string Text { get; set; }

        public Color Color { get; set; }

        public bool IsSelectable { get; set; }

        internal void OnSelected(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        internal override Vector2 Measure(SpriteFont font)
        {
            // An empty label keeps the height of one line, so a page of levels does not shift.
            Vector2 size = string.IsNullOrEmpty(Text) ? Vector2.Zero : font.MeasureString(Text);
            return new Vector2(size.X, Math.Max(size.Y, font.LineSpacing) + font.LineSpacing / 4f);
        }

        internal override void Draw(SpriteBatch spriteBatch, SpriteFont font, float scale, float alpha, bool highlighted)
        {
            if (string.IsNullOrEmpty(Text))
                return;

            // The entry chosen with the keys is drawn a little larger.
            if (highlighted)
                scale *= 1.1f;

            // Each line is centred on its own.
            string[] lines = Text.Split('\n');
            float y = Bounds.Center.Y - lines.Length * font.LineSpacing * scale / 2;

            foreach (string line in lines)
            {
                Vector2 size = font.MeasureString(line);
                Vector2 position = new Vector2(Bounds.Center.X, y + font.LineSpacing * scale / 2);

                spriteBatch.DrawString(font, line, position, Color * alpha, 0f,
                                       new Vector2(size.X / 2, font.LineSpacing / 2f), scale, SpriteEffects.None, 0f);
                y += font.LineSpacing * scale;
            }
        }
    }

    /// <summary>
    /// Half a line of empty space.
    /// </summary>
    public class Separator : MenuEntry
    {
        public Separator(TextMenuScreen screen)
        {
        }

        internal override Vector2 Measure(SpriteFont font)
        {
            return new Vector2(0, font.LineSpacing / 2f);
        }

        internal override void Draw(SpriteBatch spriteBatch, SpriteFont font, float scale, float alpha, bool highlighted)
        {
        }
    }

    /// <summary>
    /// A texture drawn at the given size.
    /// </summary>
    public class Image : MenuEntry
    {
        private readonly Texture2D texture;
        private readonly Vector2 size;

        public Image(Texture2D texture, Vector2 size)
        {
            this.texture = texture;
            this.size = size;
        }

        internal override Vector2 Measure(SpriteFont font)
        {
            return size;
        }

        internal override void Draw(SpriteBatch spriteBatch, SpriteFont font, float scale, float alpha, bool highlighted)
        {
            Vector2 scaledSize = size * scale;
            Rectangle destination = new Rectangle((int)(Bounds.Center.X - scaledSize.X / 2), Bounds.Y,
                                                  (int)scaledSize.X, (int)scaledSize.Y);

            spriteBatch.Draw(texture, destination, Color.White * alpha);
        }
    }
}
