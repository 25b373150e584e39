using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Balls.Content
{
    /// <summary>
    /// enthält und verwaltet die Musiktitel
    /// </summary>
    public class Songs : Music
    {
        /// <summary>
        /// The ContentManager is kept so LoadContent can run again after Stop cleared the list.
        /// </summary>
        ContentManager Content;

        /// <summary>
        /// erstellt ein neues Songs-Objekt 
        /// </summary>
        /// <param name="content">Referenz zum ContentManager</param>
        public Songs(ContentManager content)
        {
            this.Content = content;

            LoadContent();
        }

        /// <summary>
        /// Adds to the list, so calling this without clearing first adds the songs a second time.
        /// </summary>
        private void LoadContent()
        {
            // die von uns genutzten Lieder
            Songs.Add(Content.Load<Song>(@"Music\02 - klox - Out of time"));
            Songs.Add(Content.Load<Song>(@"Music\04 - klox - Super fun time"));

            Songs.Add(Content.Load<Song>(@"Music\09 - klox - Tsuki no kage"));
            Songs.Add(Content.Load<Song>(@"Music\10 - klox - Tsuki no hikari"));
        }


        /// <summary>
        /// Meant after Stop, which cleared the list; songs come back in their fixed order without a
        /// shuffle.
        /// </summary>
        public void Restart()
        {
            this.LoadContent();
        }
    }
}
