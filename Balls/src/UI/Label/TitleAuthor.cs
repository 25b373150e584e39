/*
 * An image label whose Text is derived from a stored title and author. The ShowAuthor setter
 * rebuilds Text as "title | author" or as the title alone. The full constructor passes null text
 * to the base, stores the fields, and then sets the property so that Text is computed. The shorter
 * constructor defaults to showing the title only.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Balls.UI.Label
{
    /// <summary>
    /// An image label that shows a title and, optionally, its author.
    /// </summary>
    public class TitleAuthor : Balls.UI.Label.ImageLabel
    {
        private string title;
        private string author;

        private bool showAuthor;

        /// <summary>
        /// To determine if the text shows title and author; setting it rebuilds the text.
        /// </summary>
        public bool ShowAuthor
        {
            get { return showAuthor; }
            // With title "Intro" and author "Team", true gives "Intro | Team" and false gives
            // "Intro". A null author formats as empty, giving "Intro | ".
            set
            {
                showAuthor = value;
                if (showAuthor)
                    this.Text = string.Format("{0} | {1}", title, author);
                else
                    this.Text = string.Format("{0}", title);
            }
        }
        
        public TitleAuthor(Texture2D texture, SpriteFont font, Vector2 position, string title, string author, Vector2 imageOutputSize)
            : this(texture, font, position, title, author, imageOutputSize, false)
        {
            this.showAuthor = false;
        }

        public TitleAuthor(Texture2D texture, SpriteFont font, Vector2 position, string title, string author, Vector2 imageOutputSize, bool showAuthor)
            : base(position, null, font, Color.White, texture, imageOutputSize)
        {
            this.title = title;
            this.author = author;

            // This goes through the property rather than the field so that Text gets built, which
            // is why title and author are assigned first.
            this.ShowAuthor = showAuthor;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }


}
