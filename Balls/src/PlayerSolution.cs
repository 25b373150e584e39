/*
 * Wraps a PlayerSolutionData object and converts it to and from XML with XmlSerializer. Load reads
 * a stream and replaces Data, and Save writes the current Data out.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Balls
{
    public class PlayerSolution
    {
        public PlayerSolutionData Data { get; set; }

        public PlayerSolution(PlayerSolutionData data)
        {
            Data = data;
        }

        public PlayerSolution(System.IO.Stream stream)
        {
            Load(stream);
        }

        public void Load(System.IO.Stream stream)
        {
            XmlSerializer s = new XmlSerializer(typeof(PlayerSolutionData));

            XmlReaderSettings settings = new XmlReaderSettings();
            // Prohibit makes the reader throw on any DTD, and a null resolver stops it from
            // fetching external resources.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            PlayerSolutionData data;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                data = (PlayerSolutionData)s.Deserialize(reader);
            }

            // Data is set only after Deserialize succeeds, so a failed Load keeps the previous
            // Data.
            this.Data = data;
        }

        public void Save(System.IO.Stream stream)
        {
            XmlSerializer s = new XmlSerializer(typeof(PlayerSolutionData));

            s.Serialize(stream, this.Data);
        }
    }
}
