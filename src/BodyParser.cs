/*
 * Turns one body XML node into a creator by writing the node's markup to a memory stream and
 * deserializing it with body as the root name.
 */
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using UnityEngine;
using System;

public class BodyParser : ItemParser
{
	public const string Type = "body";
	
    public ItemCreator Parse(XmlNode node)
    {
		MemoryStream stream = new MemoryStream();
        StreamWriter writer = new StreamWriter(stream);
		writer.Write(node.OuterXml);
        writer.Flush();
        // Rewinds after flushing so the deserializer reads from the start.
        stream.Position = 0;
        XmlSerializer deserializer = new XmlSerializer(typeof(BodyContext), new XmlRootAttribute(Type));
        var context = deserializer.Deserialize(stream) as BodyContext;
        var creator = new BodyCreator(context);
        return creator;
    }
}
