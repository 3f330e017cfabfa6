/*
 * Deserializes one power-up XML element into a PowerUpContext with XmlSerializer, which expects
 * the root element to be named powerup. The result is wrapped in a PowerUpCreator.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// This class is necessary to parse xml file to PowerUpContext.
/// </summary>
public class PowerUpParser : ItemParser
{
    public const string Type = "powerup";

    public PowerUpParser()
    {
    }

    public ItemCreator Parse(XmlNode node)
    {
        MemoryStream mst = new MemoryStream();
        StreamWriter writer = new StreamWriter(mst);
        writer.Write(node.OuterXml);
        writer.Flush();

        // Rewinds after the flush; otherwise the serializer would start reading at the end of the
        // written bytes.
        mst.Position = 0;

        XmlSerializer serializer = new XmlSerializer(typeof(PowerUpContext), new XmlRootAttribute(Type));
        PowerUpContext retContext = serializer.Deserialize(mst) as PowerUpContext;

        PowerUpCreator creator = new PowerUpCreator(retContext);
        return creator;
    }
}
