/*
 * Data for a level solution: a struct holding the player, the level's path, title and author, and
 * an ordered list of moves, plus a class for one grid point in that list. XmlSerializer writes the
 * point's x and y as attributes named X and Y, and it needs the public parameterless constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using SpriteSheetRuntime;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Balls
{
    /// <summary>
    /// Aus Algorithmus berechnete Lösung
    /// </summary>
    public struct PlayerSolutionData
    {
        #region Properties
        public string PlayerName { get; set; }
        public string LevelPath { get; set; }
        public string LevelTitle { get; set; }
        public string LevelAuthor { get; set; }
        /// <summary>
        /// This list stays null until it is assigned, including in the struct's default value.
        /// </summary>
        public List<PlayerSolutionDataPoint> Moves { get; set; }

        #endregion
    }

    /// <summary>
    /// Punkt des Lösungspfades
    /// </summary>
    public class PlayerSolutionDataPoint
    {
        #region Properties
        /// <summary>
        /// X-Position
        /// </summary>
        [XmlAttribute("X")]
        public int x { get; set; }
        /// <summary>
        /// Y-Position
        /// </summary>
        [XmlAttribute("Y")]
        public int y { get; set; }

        #endregion

        #region Initialization
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PlayerSolutionDataPoint() { }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="x">X-Koordinate</param>
        /// <param name="y">Y-Koordinate</param>
        public PlayerSolutionDataPoint(int x, int y)
        {
            // Both coordinates are stored exactly as given; no range check is done.
            this.x = x;
            this.y = y;
        }

        #endregion
    }
}
