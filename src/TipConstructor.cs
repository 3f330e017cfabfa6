/*
 * Builds a tip table. The tip list XML gives an Id for each child of its first node, and an
 * ItemsFactory built from TipsFileName creates each TipContext. Results are stored by their own
 * Id, so a repeated Id keeps the last one.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// This class constructs TipContext from xml file
/// </summary>
public class TipConstructor
{
    public const string TipListFileName = "GameData/Tips.txt";
    public const string TipsFileName = "GameData/TipsList.txt";

    private Dictionary<string, TipContext> _tips = new Dictionary<string, TipContext>();
    private Dictionary<string, TextAsset> _cache = new Dictionary<string, TextAsset>();

    public TipConstructor()
    {
        XmlDocument doc = new XmlDocument ();
        doc.XmlResolver = null;
        TextAsset asset = LoadFile( TipListFileName );
        doc.LoadXml (asset.text);

        GameDataParser parser = new GameDataParser ();
        ItemsFactory itemsFactory = parser.Parse (TipsFileName);

        foreach (XmlNode tipNode in doc.FirstChild.ChildNodes) {
            // A direct cast, so an item of another type throws instead of becoming null.
            TipContext context = (TipContext) itemsFactory.CreateItemContext(tipNode.Attributes["Id"].Value);
            _tips[ context.Id ] = context;
        }
    }

    public TipContext GetTipContext(string key)
    {
        return _tips[key];
    }

    /// <summary>
    /// A linear scan that returns the first tip with exactly this Name, or null.
    /// </summary>
    public TipContext TipContextByName(string name) {
        foreach (var tip in _tips) {
            if (tip.Value.Name.Equals(name)) {
                return tip.Value;
            }
        }
        return null;
    }

    public Dictionary<string, TipContext> GetTipContexts()
    {
        // Returns the live dictionary, so changes made by callers change this table.
        return _tips;
    }

    private TextAsset LoadFile( string filename )
    {
        if( !_cache.ContainsKey( filename ) )
        {
            _cache[ filename ] = AssetBundleManager.LoadAsset<TextAsset>( filename );
        }
        return _cache[filename];
    }
}
