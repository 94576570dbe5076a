using UnityEngine;
using System.Xml;

/// <summary>
/// Base of the classes read from an XML file: the document comes from a Resources TextAsset of
/// the given name or is handed in, and its root element goes to Parse, which subclasses extend.
/// </summary>
public class XmlInfo
{
    public XmlInfo()
    {
    }

    /// <summary>
    /// A missing asset is logged and leaves every value at its default.
    /// </summary>
    public XmlInfo(string assetName)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(assetName);
        if (textAsset == null)
        {
            Debug.LogError("[XmlInfo] Missing asset " + assetName);
            return;
        }

        XmlDocument xml = new XmlDocument();
        xml.LoadXml(textAsset.text);
        Parse(xml.DocumentElement);
    }

    public XmlInfo(XmlDocument xml)
    {
        if (xml != null && xml.DocumentElement != null)
            Parse(xml.DocumentElement);
    }

    /// <summary>
    /// The base class reads nothing itself.
    /// </summary>
    public virtual void Parse(XmlNode xml)
    {
    }

    /// <summary>
    /// The node's value as an int: 0 for a missing node or a value that is not a whole number.
    /// </summary>
    protected int ParseInt(XmlNode node)
    {
        int result;
        if (node == null || !int.TryParse(node.Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result))
            return 0;
        return result;
    }
}
