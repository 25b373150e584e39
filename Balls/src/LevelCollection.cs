/*
 * Wraps a LevelCollectionData object and moves it to and from XML streams through XmlSerializer;
 * Load replaces Data with the parsed object, while Save writes the current Data.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Balls
{
	public class LevelCollection
	{
		public LevelCollectionData Data {get; set;}

		public LevelCollection (LevelCollectionData data)
		{
			this.Data = data;
		}
		
		public LevelCollection(Stream stream)
		{
			this.Load(stream);
		}

		public void Load(Stream stream)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(LevelCollectionData));
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs are refused and no resolver is set, so no external entities are fetched, and a
			// document containing a DTD makes reading throw.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(stream, settings))
			{
				this.Data =
					(LevelCollectionData)xmlSerializer.Deserialize(reader);
			}
		}
		
		public void Save(Stream stream)
		{		
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(LevelCollectionData));
			xmlSerializer.Serialize(stream,Data);
		}
	}
}
