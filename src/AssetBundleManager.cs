/*
 * Loads Unity assets either from Resources or from downloaded asset bundles, tracked in static
 * dictionaries. An XML text asset maps content paths to bundle URLs and versions. LoadAsset tries
 * Resources first, then finds the bundle through GetAssetRef and GetAssetBundle. Bundles are
 * registered only by the DownloadContentBundle coroutine, so it must finish before LoadAsset can
 * reach their assets, and Unload removes them again. Init should run before the first lookup,
 * because the path map is built once and takes the content URL in use at that moment.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public static class AssetBundleManager
{
	public class AssetBundleRef
	{
		public AssetBundleRef(string url, int version)
		{
			Url = url;
			Version = version;
		}

		public AssetBundle assetBundle
		{
			get{ return _assetBundle;}
			set{_assetBundle = value; }
		}

		private AssetBundle _assetBundle;

        public int Version { get; set; }

        public string Url { get; set; }
		
	}

    public const string UpdateServerUrl = "http://updates.example/";
    public const string AssetInfoFile = "GameData/Assets";
    private static Dictionary<string, AssetBundleRef> _dictAssetBundleRefs;
    /// <summary>
    /// Keys are the Path attributes of child nodes in the asset info XML; every path under one
    /// Asset element shares that element's single ref.
    /// </summary>
    private static Dictionary<string, AssetBundleRef> _resources;
    /// <summary>
    /// Holds the latest WWW per URL for Progress; entries are not removed once a download ends.
    /// </summary>
    private static Dictionary<string, WWW> _wwws;
	
	private static string _contentUrl;
	private static string _sceneUrl;

    static AssetBundleManager()
    {
        _dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
        _resources = new Dictionary<string, AssetBundleRef>();
        _wwws = new Dictionary<string, WWW>();
    }

    public static void Init(string contentUrl, string scenesUrl)
    {
        _contentUrl = contentUrl;
        _sceneUrl = scenesUrl;
    }

    public static int Progress(string url)
    {
        if (_wwws.ContainsKey(url) && _wwws[url] != null)
        {
            return (int)(_wwws[url].progress*100);
        }

        return 0;
    }


    // read from resource
    // from asset bundle

    public static T LoadAsset<T>(string assetPath) where T : UnityEngine.Object
    {
        // Resources.Load takes paths without extension, so "Items/Sword.prefab" becomes
        // "Items/Sword".
        string assetName = Path.GetDirectoryName(assetPath) + "/" + Path.GetFileNameWithoutExtension(assetPath); 
        T asset = Resources.Load(assetName, typeof(T)) as T;
        if (asset != null)
            return asset;
       
        // The fallback lookup uses the full path with its extension as the key.
        AssetBundleRef assetBundleRef = GetAssetRef(assetPath);
        if (assetBundleRef != null)
        {
            // Nothing is downloaded here: this is null unless DownloadContentBundle already
            // finished for this URL and version.
            AssetBundle bundle = GetAssetBundle(assetBundleRef.Url, assetBundleRef.Version);
            if (bundle != null)
            {
                // Inside a bundle the asset is named by its file name alone, without directories.
                asset = bundle.Load(Path.GetFileNameWithoutExtension(assetPath), typeof (T)) as T;
                if (asset != null)
                {
                    return asset;
                }
            }
        }

        Debug.LogWarning("Asset not found at path: " + assetPath);
        return null;
    }

    public static void LoadScenes(string scene)
    {
        Application.LoadLevel(scene);
    }

    
    public static AssetBundle GetAssetBundle(string url, int version)
    {
        string keyName = url + version;
        AssetBundleRef abRef; 
        if (_dictAssetBundleRefs.TryGetValue(keyName, out abRef)) 
        {
            return abRef.assetBundle;
        }
        else
        return null;
    }

    public static void DownloadContentBundle(MonoBehaviour behaviour, string url, int version, Action onSuccesCallback, Action onErrorCallback)
    {
        behaviour.StartCoroutine(DownloadContentBundle(url, version, onSuccesCallback, onErrorCallback));
    }

    public static IEnumerator DownloadContentBundle(string url, int version, Action onSuccesCallback, Action onErrorCallback)
    {
        // An already registered bundle just yields one frame and neither callback is called.
        string keyName = url + version;
        if (_dictAssetBundleRefs.ContainsKey(keyName))
        {
            yield return null;
        }
        else
        {
                
            // Unity serves the bundle from its cache when this URL and version were stored before.
            using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
            {
                _wwws[url] = www;
    
                yield return _wwws[url];

                // On error nothing is registered, so a later call tries the download again.
                if (_wwws[url].error != null)
                {
                    onErrorCallback();
                    yield break;
                }
                AssetBundleRef abRef = new AssetBundleRef(url, version);
                abRef.assetBundle = _wwws[url].assetBundle;
                _dictAssetBundleRefs.Add(keyName, abRef);
                onSuccesCallback();
            }
        }
    }

    /// <summary>
    /// Unload an asset bundle and, optionally, all objects loaded from it.
    /// </summary>
    /// <param name="url"></param>
    /// <param name="version"></param>
    /// <param name="allObjects"></param>
	public static void Unload (string url, int version, bool allObjects)
	{
        string keyName = url + version;
        AssetBundleRef abRef;
        // Unknown URL and version pairs are ignored.
        if (_dictAssetBundleRefs.TryGetValue(keyName, out abRef))
        {
            abRef.assetBundle.Unload(allObjects);
            abRef.assetBundle = null;
            _dictAssetBundleRefs.Remove(keyName);
        }
    }

    public static AssetBundleRef GetAssetRef(string path)
    {
        if (_resources.Count == 0)
        {
            LoadAssetInfo();
        }

        // Path attributes in the XML must carry this prefix, e.g. "Items/Sword.prefab" matches
        // Path="Content/Items/Sword.prefab".
        string keyName = "Content/" + path;
        if (_resources.ContainsKey(keyName))
        {
            return _resources[keyName];
        } 

        return null;
    }


    private static void LoadAssetInfo()
    {
        TextAsset assetInfo = Resources.Load(AssetInfoFile, typeof(TextAsset)) as TextAsset;   
        // Without the info file the map stays empty and the load is attempted again on every
        // GetAssetRef call.
        if (assetInfo) 
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(assetInfo.text);

            XmlNodeList list = document.GetElementsByTagName("Asset");

            foreach (XmlNode node in list)
            {
                string url = (_contentUrl ?? UpdateServerUrl + "Content/") + node.Attributes["File"].Value;
                Debug.Log(url + " " + node.Attributes["Version"].Value);
                // Int32.Parse throws on a Version attribute that is not an integer.
                AssetBundleRef abRef = new AssetBundleRef(url, Int32.Parse(node.Attributes["Version"].Value));
                foreach (XmlNode child in node.ChildNodes)
                {
                    string key = child.Attributes["Path"].Value;
                    // When several Asset elements list the same path, the first one read keeps it.
                    if (!_resources.ContainsKey(key))
                    {
                        _resources.Add(key, abRef);
                    }
                }
            }
        }
    }


}
