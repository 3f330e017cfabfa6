/*
 * Turns one weapon XML node into a WeaponCreator by writing its outer XML into a memory stream and
 * deserializing that as a WeaponContext.
 */
using System.Xml.Serialization;
using System.Xml;
using System.IO;

public class WeaponParser : ItemParser
{
	public const string Type = "weapon";
	
	public ItemCreator Parse(XmlNode node)
	{
		MemoryStream stream = new MemoryStream();
		StreamWriter writer = new StreamWriter(stream);
		writer.Write(node.OuterXml);
		writer.Flush();
		// Rewinds the stream so the serializer reads from the start of what was just written.
		stream.Position = 0;
		// The root must be the weapon element name.
		XmlSerializer deserializer = new XmlSerializer(typeof(WeaponContext), new XmlRootAttribute(Type));
		var context = deserializer.Deserialize(stream) as WeaponContext;
		var creator = new WeaponCreator(context);
		return creator;
	}
}
