/*
 * Reads the pack list XML named by DataFileName and parses every child of the document's first
 * node into a PackContext, stored under the element name. GetPackContexts hands out copies that
 * carry their own included-item lists.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// This class constructs PackContext from xml file
/// </summary>
public class PackConstructor : ItemsConstructor<PackConstructor, PackContext>
{
    public const string PackListFileName = "GameData/Packs.txt";

    public PackConstructor () : base(true)
    {
        XmlDocument doc = new XmlDocument ();
        doc.XmlResolver = null;
        TextAsset asset = AssetBundleManager.LoadAsset<TextAsset>(DataFileName);
        doc.LoadXml (asset.text);
			
        PackParser parser = new PackParser ();
        ///load core data
        foreach (XmlNode itemNode in doc.FirstChild.ChildNodes) {
            PackContext context = parser.Parse (itemNode);
            Items.Add (itemNode.Name, context );
        }
    }

    public override string DataFileName
    {
        get { return PackListFileName; }
    }

    /// <summary>
    /// Each entry is rebuilt through the PackContext copy constructor, so its included items are
    /// copied too.
    /// </summary>
    public Dictionary<string, PackContext> GetPackContexts()
    {
        Dictionary<string, PackContext> result = new Dictionary<string,PackContext>();
        foreach(KeyValuePair<string, PackContext> packPair in Items)
        {
            result.Add(packPair.Key, new PackContext(packPair.Value));
        }

        return result;
    }
}
