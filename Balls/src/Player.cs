using System;

namespace Balls
{
    /// <summary>
    /// repräsentiert einen Spieler
    /// </summary>
    public class Player
    {
        #region Properties

        /// <summary>
        /// aktuelle Züge des Spieler
        /// </summary>
        public int Moves { get; set; }

        /// <summary>
        /// Name des Spielers
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// gibt an, wie lange ein Spieler gerade spielt
        /// </summary>
        public TimeSpan Time { get; set; }
        #endregion

        #region Initialization
        /// <summary>
        /// A new player starts with zero moves and zero play time.
        /// </summary>
        public Player(string playerName)
        {
            Moves = 0;
            Name = playerName;
            Time = new TimeSpan();
        }
        #endregion

        #region Update
        /// <summary>
        /// aktualisiert den Spieler
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Time grows only while Update is called, so paused frames do not count.
            Time = Time.Add(gameTime.ElapsedGameTime);
        }
        #endregion
    }
}
