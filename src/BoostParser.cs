/*
 * Turns one boost XML node into a creator by writing its markup to a memory stream and
 * deserializing it with boost as the root name.
 */
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using UnityEngine;
using System;

public class BoostParser : ItemParser
{
	public const string Type = "boost";
	
    public ItemCreator Parse(XmlNode node)
    {
		MemoryStream stream = new MemoryStream();
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(node.OuterXml);
        writer.Flush();
        // Rewinds after flushing so deserialization starts at the first byte.
        stream.Position = 0;
        XmlSerializer deserializer = new XmlSerializer(typeof(BoostContext), new XmlRootAttribute(Type));
        var context = deserializer.Deserialize(stream) as BoostContext;
        var creator = new BoostCreator(context);
        return creator;
    }
}
