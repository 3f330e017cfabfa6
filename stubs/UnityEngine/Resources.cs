// Stands in for the Unity engine: Resources read from the Resources folder beside the program, AssetBundle and WWW (no network).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, string> files;
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		// Finds Resources/<path>.* beside the running assembly; a TextAsset gets the text, other types a blank object.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (files == null)
			{
				files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(root))
					foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
						string key = Path.ChangeExtension(relative, null);
						if (!files.ContainsKey(key)) files[key] = file;
					}
			}
			string found;
			if (!files.TryGetValue(path.TrimStart('/'), out found)) return null;
			string name = Path.GetFileNameWithoutExtension(found);
			// Asked for any Object, a model or prefab file gives its GameObject, any other file its text.
			if (systemTypeInstance == typeof(Object))
			{
				string extension = Path.GetExtension(found).ToLowerInvariant();
				systemTypeInstance = extension == ".prefab" || extension == ".fbx" ? typeof(GameObject) : typeof(TextAsset);
			}
			if (systemTypeInstance == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(found) };
			// As in Unity, a prefab or model is one asset: each load of its path gives the same object.
			if (systemTypeInstance == typeof(GameObject))
			{
				GameObject prefab;
				if (!prefabs.TryGetValue(found, out prefab)) prefabs[found] = prefab = new GameObject(name, true);
				return prefab;
			}
			var blank = (Object)Activator.CreateInstance(systemTypeInstance, true);
			blank.name = name;
			return blank;
		}

		public static void UnloadUnusedAssets() { }
	}

	public sealed class AssetBundle : Object
	{
		public Object Load(string name, Type type) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	// Every request ends at once with an error: there is no network here.
	public sealed class WWW : IDisposable
	{
		public WWW(string url) { }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Could not resolve host: no network"; } }
		public Texture texture { get { return new Texture(); } }
		public AssetBundle assetBundle { get { return null; } }
		public void Dispose() { }
	}
}
