/*
 * Turns one bonus XML node into a creator by writing its markup to a memory stream and
 * deserializing it with bonus as the root name.
 */
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using UnityEngine;
using System;

public class BonusParser : ItemParser
{
	public const string Type = "bonus";
	
    public ItemCreator Parse(XmlNode node)
    {
		MemoryStream stream = new MemoryStream();
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(node.OuterXml);
        writer.Flush();
        // Rewinds after flushing so deserialization starts at the first byte.
        stream.Position = 0;
        XmlSerializer deserializer = new XmlSerializer(typeof(BonusContext), new XmlRootAttribute(Type));
        var context = deserializer.Deserialize(stream) as BonusContext;
        var creator = new BonusCreator(context);
        return creator;
    }
}
