/*
 * Reads an item's integer position, level and grid size from the attributes of an XML node after
 * the base class parses its own data. All five values stay 0 until Parse runs.
 */
using UnityEngine;
using System.Xml;

/**
 * @brief Parses items list
 */
public class ItemInfo : XmlInfo
{
    private int _x = 0;
    private int _y = 0;
    private int _level = 0;
    private int _rows = 0;
    private int _cols = 0;

    public ItemInfo()
    {
    }

    public ItemInfo(string assetName)
        :base(assetName)
    {
    }

    public ItemInfo(XmlDocument xml)
        :base(xml)
    {
    }

    public int x
    {
        get {return _x;}
    }

    public int y
    {
        get {return _y;}
    }

    public int level
    {
        get {return _level;}
    }

    public int rows
    {
        get {return _rows;}
    }

    public int cols
    {
        get {return _cols;}
    }

    public override void Parse(XmlNode xml)
    {
        // The base parse runs first, so its shared fields are filled before these attributes are
        // read.
        base.Parse (xml);
        _x = ParseInt(xml.Attributes.GetNamedItem("x"));
        _y = ParseInt(xml.Attributes.GetNamedItem("y"));
        _level = ParseInt(xml.Attributes.GetNamedItem("level"));
        _rows = ParseInt(xml.Attributes.GetNamedItem("rows"));
        _cols = ParseInt(xml.Attributes.GetNamedItem("cols"));
    }
    
}
