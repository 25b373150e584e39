/*
 * Data shapes for XML-serialized player progress: one record per level collection holding a list
 * of per-level results, with scalar fields written as XML attributes under the names given.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Balls
{
public struct PlayerProgressData
{

    public List<LevelProgressData> LevelProgresses { get; set; }



    [XmlAttribute(AttributeName = "CollectionTitle")]
    public string LevelCollectionTitle { get; set; }

    [XmlAttribute(AttributeName = "CollectionAuthor")]
    public string LevelCollectionAuthor { get; set; }
}

public class LevelProgressData
{

    [XmlAttribute(AttributeName = "PlayerName")]
    public string PlayerName { get; set; }

    [XmlAttribute(AttributeName = "CountMoves")]
    public int CountMoves { get; set; }

    [XmlAttribute(AttributeName = "NeededTime")]
    public int NeededTime { get; set; }

    [XmlAttribute(AttributeName = "LevelFinished")]
    public bool LevelFinished { get; set; }


    /// <summary>
    /// XmlSerializer needs this parameterless constructor; it leaves LevelFinished false and both
    /// counts at zero.
    /// </summary>
    public LevelProgressData()
    {
    }

    /// <summary>
    /// Any entry built with results is marked finished.
    /// </summary>
    public LevelProgressData(int countMoves, int neededTime, string playerName)
    {
        CountMoves = countMoves;
        NeededTime = neededTime;
        PlayerName = playerName;
        LevelFinished = true;
    }

}

}
