/*
 * Maps a level file through XmlSerializer. The root Level element carries a GameVersion attribute,
 * a MapInfo element with Title and Author attributes, and a Map element. Map has Width and Height
 * attributes, repeated Layer elements and repeated FilledWith elements. Each Layer carries a
 * MapObject attribute, Row strings and WarpPartner entries. Each FilledWith gives an object, a
 * value and X/Y coordinates. The parameterless constructors exist because XmlSerializer needs them
 * to create instances.
 */
using System;
using System.Collections.Generic;

namespace Balls
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Level")]
    public class XML_LevelData
    {
        [System.Xml.Serialization.XmlAttribute("GameVersion")]
        public Int32 GameVersion { get; set; }

        /// <summary>
        /// Has no attribute, so the element takes the property name, "MapInfo".
        /// </summary>
        public XML_MapInfo MapInfo { get; set; }

        public XML_Map Map { get; set; }

        public XML_LevelData() { }

        public XML_LevelData(Int32 gameVersion, XML_MapInfo mapInfo, XML_Map map)
        {
            this.GameVersion    = gameVersion;
            this.MapInfo        = mapInfo;
            this.Map            = map;
        }
    }

    /// <summary>
    /// XmlRoot names the element only when this type is serialized as the document root. As a
    /// member, the property's name or XmlElement decides.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("MapInfo")]
    public class XML_MapInfo
    {
        [System.Xml.Serialization.XmlAttribute("Author")]
        public String Author { get; set; }

        [System.Xml.Serialization.XmlAttribute("Title")]
        public String Title { get; set; }

        public XML_MapInfo() { }

        public XML_MapInfo(String title, String author)
        {
            this.Title  = title;
            this.Author = author;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlRoot("Map")]
    public class XML_Map
    {
        [System.Xml.Serialization.XmlAttribute("Width")]
        public Int32 Width { get; set; }

        [System.Xml.Serialization.XmlAttribute("Height")]
        public Int32 Height { get; set; }

        /// <summary>
        /// XmlElement on a list writes the entries as repeated Layer siblings directly under Map,
        /// with no wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Layer")]
        public List<XML_Layer> Layer { get; set; }

        [System.Xml.Serialization.XmlElement("FilledWith")]
        public List<XML_FilledWith> FilledWith { get; set; }

        public XML_Map() { }

        /// <summary>
        /// This constructor leaves FilledWith null, so no FilledWith elements are written.
        /// </summary>
        public XML_Map(Int32 width, Int32 height, List<XML_Layer> layer)
        {
            this.Width  = width;
            this.Height = height;
            this.Layer  = layer;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlRoot("Layer")]
    public class XML_Layer
    {
        // Representation of a map object in the XML file
        public enum MapObjects
        {
            /// <summary>
            /// Enum values are written by member name, so a file says MapObject="Warp". An unknown
            /// name fails deserialization.
            /// </summary>
            Wall,
            Ball,
            Separator,
            Paintbucket,
            Bomb,
            Warp
        }

        /// <summary>
        /// Each map row is its own Row element holding one string.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Row")]
        public String[] Map { get; set; }

        [System.Xml.Serialization.XmlElement("WarpPartner")]
        public List<XML_WarpPartner> WarpPartner { get; set; }

        [System.Xml.Serialization.XmlAttribute("MapObject")]
        public XML_Layer.MapObjects MapObject { get; set; }

        public XML_Layer() { }

        public XML_Layer(XML_Layer.MapObjects mapObject)
        {
            this.MapObject = mapObject;
        }
    }

    /// <summary>
    /// As a member of Map, this is written under the name "FilledWith" from the XmlElement above,
    /// not under this root name.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("FilledWidth")]
    public class XML_FilledWith
    {
        [System.Xml.Serialization.XmlAttribute("MapObject")]
        public XML_Layer.MapObjects MapObject { get; set; }

        /// <summary>
        /// An integer attribute whose use is left to the code that reads the level.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Value")]
        public Int32 Value { get; set; }

        [System.Xml.Serialization.XmlAttribute("X")]
        public Int32 X { get; set; }

        [System.Xml.Serialization.XmlAttribute("Y")]
        public Int32 Y { get; set; }

        public XML_FilledWith() { }

        public XML_FilledWith(Int32 x, Int32 y, XML_Layer.MapObjects mapObject, Int32 value)
        {
            this.X          = x;
            this.Y          = y;
            this.MapObject  = mapObject;
            this.Value      = value;
        }
    }

    /// <summary>
    /// Inside Layer these entries are named "WarpPartner" by the XmlElement there; this root name
    /// applies only at the document root.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("WarpFields")]
    public class XML_WarpPartner
    {
        [System.Xml.Serialization.XmlAttribute("X1")]
        public Int32 X1 { get; set; }

        [System.Xml.Serialization.XmlAttribute("Y1")]
        public Int32 Y1 { get; set; }

        [System.Xml.Serialization.XmlAttribute("X2")]
        public Int32 X2 { get; set; }

        [System.Xml.Serialization.XmlAttribute("Y2")]
        public Int32 Y2 { get; set; }

        public XML_WarpPartner() { }

        /// <summary>
        /// Holds two coordinate pairs, written as four integer attributes on one element.
        /// </summary>
        public XML_WarpPartner(Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            this.X1 = x1;
            this.Y1 = y1;
            this.X2 = x2;
            this.Y2 = y2;
        }
    }
}
