/*
 * Deserializes one XML element, whose root must be named tip, into a TipContext through an
 * in-memory stream and wraps it in a TipCreator.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// This class is needed to parse xml file to TipContext 
/// </summary>
public class TipParser : ItemParser
{
    public const string Type = "tip";

    public TipParser()
    {
    }

    public ItemCreator Parse(XmlNode node)
    {
        MemoryStream mst = new MemoryStream();
        StreamWriter writer = new StreamWriter(mst);
        writer.Write(node.OuterXml);
        // Flushes so the written XML reaches the stream before it is rewound and read.
        writer.Flush();

        mst.Position = 0;

        XmlSerializer serializer = new XmlSerializer(typeof(TipContext), new XmlRootAttribute(Type));
        TipContext retContext = serializer.Deserialize(mst) as TipContext;

        TipCreator creator = new TipCreator(retContext);
        return creator;
    }
}
