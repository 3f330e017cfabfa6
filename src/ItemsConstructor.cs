/*
 * Generic, lazily created singleton that loads one category of items. The constructor reads the
 * subclass's data file only for its Ids, parses the shared GameData file into a factory, and asks
 * it for a new context per Id, casting to T and keying Items by that context's Id. Subclasses
 * override DataFileName; with the base empty name nothing loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ItemsConstructor<S, T> where S : class, new() where T : ItemContext
{
	public const string GameDataFileName = "GameData/GameData.txt";
	
	private static S _instance;
	
	private Dictionary<string, T> _items = new Dictionary<string, T>();


    public ItemsConstructor()
    {
		// DataFileName is virtual and called during construction, before any subclass constructor
		// body runs; the overrides shown return constants.
		if (string.IsNullOrEmpty(DataFileName))
			return;
		
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		TextAsset gameDataAsset = AssetBundleManager.LoadAsset<TextAsset>(DataFileName);
        doc.LoadXml(gameDataAsset.text);
		
		GameDataParser gameDataParser = new GameDataParser();
        ItemsFactory itemFactory = gameDataParser.Parse(GameDataFileName);
		
        foreach (XmlNode item in doc.FirstChild.ChildNodes)
        {
			// Each Id in the data file must exist in GameData with a context of type T, or the
			// lookup or the cast throws.
			T context = (T)itemFactory.CreateItemContext(item.Attributes["Id"].Value);
			_items[context.Id] = context;
		}
    }
	
	/// <summary>
	/// Leaves Items empty without reading any file.
	/// </summary>
	public ItemsConstructor(bool empty)
	{
	}
	
	public virtual string DataFileName
	{
		get
		{
			return string.Empty;
		}
	}
	
	public Dictionary<string, T> Items
	{
		get
		{
			return _items;
		}
	}
	
	public static S Instance
	{
		get
		{
			if (_instance == null)
				_instance = new S();
			
			return _instance;
		}
	}
	
	public static S Init()
	{
		return Instance;
	}
	
	public virtual T GetContext(string key)
	{
		// Throws KeyNotFoundException for an unknown key, unlike GetContextByName, which returns
		// null.
		return _items[key];
	}
	
	public T GetContextByName(string name)
	{
		foreach (var context in _items)
		{
			T current = context.Value;
			if (current.Name.Equals(name))
				return context.Value;
		}
		
		return null;
	}
	
	public Dictionary<string, T> GetContexts()
    {
        return _items;
    }
}
