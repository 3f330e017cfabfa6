using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Downloads the bundle of a texture that is not loaded yet and then puts the texture on the
/// renderers. One download runs per bundle; RemoveRef drops the pending task of renderers.
/// </summary>
public class TextureDownloadQueue : MonoBehaviour
{
	private class Task
	{
		public Renderer[] Renderers;
		public Material Material;
		public string AssetPath;
		public string Key;
	}

	private static TextureDownloadQueue _instance;
	private List<Task> _tasks = new List<Task>();
	private List<string> _downloads = new List<string>();

	public static TextureDownloadQueue Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("TextureDownloadQueue").AddComponent<TextureDownloadQueue>();
			}

			return _instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void AddTask(Renderer[] renderers, Material material, string assetPath, string url, int version)
	{
		// A newer task for the same renderers replaces the older one.
		RemoveRef(renderers);
		string key = url + version;
		_tasks.Add(new Task { Renderers = renderers, Material = material, AssetPath = assetPath, Key = key });
		if (!_downloads.Contains(key))
		{
			_downloads.Add(key);
			AssetBundleManager.DownloadContentBundle(this, url, version, () => OnDownloaded(key, true), () => OnDownloaded(key, false));
		}
	}

	public void RemoveRef(Renderer[] renderers)
	{
		_tasks.RemoveAll(o => o.Renderers.Intersect(renderers).Any());
	}

	private void OnDownloaded(string key, bool success)
	{
		_downloads.Remove(key);
		foreach (Task task in _tasks.FindAll(o => o.Key == key))
		{
			_tasks.Remove(task);
			if (success)
			{
				task.Material.mainTexture = AssetBundleManager.LoadAsset<Texture>(task.AssetPath);
				foreach (Renderer renderer in task.Renderers)
				{
					// The robot may have been destroyed while its texture was downloading.
					if (renderer != null)
					{
						renderer.material = task.Material;
					}
				}
			}
		}
	}
}
