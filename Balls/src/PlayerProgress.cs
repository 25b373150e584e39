/*
 * Holds one player's progress for a level collection. The progress is either built empty from the
 * collection or read from an XML stream, and Save writes it back. Data is a struct, so its title
 * and author change only by assigning a whole new value. The LevelProgresses list is shared by
 * reference, and its entries can be edited in place.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Balls
{
    public class PlayerProgress
    {
        public PlayerProgressData Data { get; set; }

        private void CreateNewEmptyPlayerProgress(LevelCollection collection)
        {
            PlayerProgressData playerProgressData = new PlayerProgressData();
            playerProgressData.LevelCollectionAuthor = collection.Data.Author;
            playerProgressData.LevelCollectionTitle = collection.Data.Title;

            playerProgressData.LevelProgresses = new List<LevelProgressData>();
            // Adds one unfinished entry per level in the collection's order, so index i here
            // matches level i there; moves and time stay zero.
            for (int i = 0; i < collection.Data.Levels.Count; i++)
            {
                playerProgressData.LevelProgresses.Add(new LevelProgressData()
                {
                    LevelFinished = false,
                    PlayerName = ""                    
                });
            }

            Data = playerProgressData;
        }

        public PlayerProgress(LevelCollection collection)
        {
            Data = new PlayerProgressData();

            CreateNewEmptyPlayerProgress(collection);
        }

        public PlayerProgress(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PlayerProgressData));

            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are refused and no resolver is set, so parsing does not fetch external
            // entities.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            PlayerProgressData data;
            // By default XmlReader.Create leaves the stream open when the reader is disposed, so
            // the caller still owns it; malformed XML makes Deserialize throw
            // InvalidOperationException.
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                data = (PlayerProgressData) serializer.Deserialize(reader);
            }

            Data = data;


        }
        
        public void Save(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PlayerProgressData));

            // Writes at the stream's current position and does not close or rewind it.
            serializer.Serialize(stream, Data);
        }







        
    }
}
