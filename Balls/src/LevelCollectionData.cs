using System.Collections.Generic;

using System.Xml.Serialization;

namespace Balls
{
    /// <summary>
    /// Represents a Collection of Levels
    /// </summary>
    public struct LevelCollectionData
    {
        /// <summary>
        /// Gets or sets the title of the level collection
        /// </summary>
        [XmlAttribute("Title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the author of the level collection
        /// </summary>
        [XmlAttribute("Author")]
        public string Author { get; set; }

        /// <summary>
        /// Gets or sets the collection of levels in th level collection
        /// </summary>
        public List<LevelInfo> Levels { get; set; }
    }
}
