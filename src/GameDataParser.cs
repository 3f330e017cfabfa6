/*
 * Reads an XML game-data file and builds an ItemsFactory: each child of the document's first node
 * is handed, by element name, to a registered parser, and the resulting creator is stored under
 * that element's Id attribute. Loaded text assets are cached statically per filename, so later
 * parses of the same file skip the asset load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class GameDataParser
{
	private Dictionary<string, ItemParser> _parsers = new Dictionary<string, ItemParser>();

	public GameDataParser()
    {
		_parsers.Add(BodyParser.Type, new BodyParser());
		_parsers.Add("weapon", new WeaponParser());
		_parsers.Add("powerup", new PowerUpParser());
		_parsers.Add(BoostParser.Type, new BoostParser());
		_parsers.Add(CurrencyParser.Type, new CurrencyParser());
		_parsers.Add("tip", new TipParser());
		_parsers.Add(BonusParser.Type, new BonusParser());
	}
	
	private static Dictionary<string, TextAsset> _cache = new Dictionary<string, TextAsset>();
	
	public ItemsFactory Parse(string filename)
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, external resources referenced by the document are not fetched.
		doc.XmlResolver = null;
		TextAsset gameDataAsset = LoadFile(filename);
        doc.LoadXml(gameDataAsset.text);
        ItemsFactory itemsFactory = new ItemsFactory();
        // Expects the root element to be the document's first node; the loop only visits that
        // node's children.
        foreach (XmlNode item in doc.FirstChild.ChildNodes)
        {
            // Comments are skipped; any other element name without a registered parser throws
            // KeyNotFoundException.
            if (item.Name.Equals("#comment"))
                continue;
            var creator = _parsers[item.Name].Parse(item);
            // AddCreator throws on a repeated key, so each Id must be unique within the file.
            itemsFactory.AddCreator(item.Attributes["Id"].Value, creator);
        }
        return itemsFactory;
    }
	
	private TextAsset LoadFile(string filename)
	{
		if (!_cache.ContainsKey(filename))
		{
			_cache[filename] = AssetBundleManager.LoadAsset<TextAsset>(filename);
		}
		
		return _cache[filename];
	}
}
