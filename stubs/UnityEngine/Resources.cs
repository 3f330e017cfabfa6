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
			if (systemTypeInstance == typeof(Object)) systemTypeInstance = MainAssetType(Path.GetExtension(found).ToLowerInvariant());
			if (systemTypeInstance == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(found) };
			// As in Unity, a prefab or model is one asset: each load of its path gives the same object.
			if (systemTypeInstance == typeof(GameObject))
			{
				GameObject prefab;
				if (!prefabs.TryGetValue(found, out prefab)) prefabs[found] = prefab = new GameObject(name, true);
				return prefab;
			}
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				var holder = new GameObject(name, true);
				return holder.GetComponent(systemTypeInstance) ?? holder.AddComponent(systemTypeInstance);
			}
			var blank = (Object)Activator.CreateInstance(systemTypeInstance, true);
			blank.name = name;
			return blank;
		}

		// The kind of object a file holds when the caller asks for any Object, by its extension.
		private static Type MainAssetType(string extension)
		{
			switch (extension)
			{
				case ".prefab": case ".fbx": case ".obj": case ".dae": case ".blend": case ".3ds": case ".max": case ".ma": case ".mb":
					return typeof(GameObject);
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".tif": case ".bmp": case ".gif": case ".exr":
					return typeof(Texture2D);
				case ".cubemap": return typeof(Texture);
				case ".mat": return typeof(Material);
				case ".shader": return typeof(Shader);
				case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff": return typeof(AudioClip);
				default: return typeof(TextAsset);
			}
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
		public WWW(string url) { this.url = url; }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Could not resolve host: no network"; } }
		public Texture2D texture { get { return new Texture2D(); } }
		public AssetBundle assetBundle { get { return null; } }
		public void Dispose() { }
	}
}
