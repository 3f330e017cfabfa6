using System.Xml;

/// <summary>
/// Reads one game data element into the creator of its item.
/// </summary>
public interface ItemParser
{
	ItemCreator Parse(XmlNode node);
}
