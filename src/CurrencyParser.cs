/*
 * Turns one currency XML node into a creator by writing its markup to a memory stream and
 * deserializing it with currency as the root name.
 */
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using UnityEngine;
using System;

public class CurrencyParser : ItemParser
{
	public const string Type = "currency";
	
    public ItemCreator Parse(XmlNode node)
    {
		MemoryStream stream = new MemoryStream();
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(node.OuterXml);
        writer.Flush();
        // Rewinds after flushing so deserialization starts at the first byte.
        stream.Position = 0;
        XmlSerializer deserializer = new XmlSerializer(typeof(CurrencyContext), new XmlRootAttribute(Type));
        var context = deserializer.Deserialize(stream) as CurrencyContext;
        var creator = new CurrencyCreator(context);
        return creator;
    }
}
