using System.Xml.Serialization;

namespace Balls
{
    /// <summary>
    /// Holds simple data about a single level in the collection of levels texts in a file
    /// </summary>
    public class LevelInfo
    {
        /// <summary>
        /// Gets or set the title of the level
        /// </summary>
        [XmlAttribute("LevelTitle")]
        public string LevelTitle { get; set; }

        /// <summary>
        /// Gets or sets the author of the level
        /// </summary>
        [XmlAttribute("LevelAuthor")]
        public string LevelAuthor { get; set; }

        /// <summary>
        /// Gets or set the path of the file in which the level is stored
        /// </summary>
        /// <example>
        /// For content pipeline: 
        /// LevelPath = "LevelData/MyBalls1"
        /// For Reader:
        /// LevelPath = "Content\\LevelData\\MyBalls1.xml"
        /// or C:\path\to\my\Content\LevelData\MyBalls1.xml (absolute path)
        /// </example>
        [XmlAttribute("LevelPath")]
        public string LevelPath { get; set; }

        /// <summary>
        /// The parameterless constructor is needed by XmlSerializer.
        /// </summary>
        public LevelInfo() {}
        
        /// <summary>
        /// The path keeps the form described above, either a content pipeline name or a file path
        /// for the reader.
        /// </summary>
        public LevelInfo(string title, string author, string path)
        {
            LevelTitle = title; 
            LevelAuthor = author; 
            LevelPath = path;
        }
    }
}
