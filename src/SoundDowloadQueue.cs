using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the bundle of a clip that is not loaded yet and then plays the clip on the audio
/// source. One download runs per bundle; RemoveRef drops the pending task of a source.
/// </summary>
public class SoundDowloadQueue : MonoBehaviour
{
	private class Task
	{
		public AudioSource Source;
		public string ClipName;
		public string Key;
	}

	private static SoundDowloadQueue _instance;
	private List<Task> _tasks = new List<Task>();
	private List<string> _downloads = new List<string>();

	public static SoundDowloadQueue Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("SoundDowloadQueue").AddComponent<SoundDowloadQueue>();
			}

			return _instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void AddTask(AudioSource source, string clipName, string url, int version)
	{
		// A newer task for the same source replaces the older one.
		RemoveRef(source);
		string key = url + version;
		_tasks.Add(new Task { Source = source, ClipName = clipName, Key = key });
		if (!_downloads.Contains(key))
		{
			_downloads.Add(key);
			AssetBundleManager.DownloadContentBundle(this, url, version, () => OnDownloaded(key, true), () => OnDownloaded(key, false));
		}
	}

	public void RemoveRef(AudioSource source)
	{
		_tasks.RemoveAll(o => o.Source == source);
	}

	private void OnDownloaded(string key, bool success)
	{
		_downloads.Remove(key);
		foreach (Task task in _tasks.FindAll(o => o.Key == key))
		{
			_tasks.Remove(task);
			if (success)
			{
				task.Source.clip = AssetBundleManager.LoadAsset<AudioClip>(task.ClipName);
				task.Source.Play();
			}
		}
	}
}
