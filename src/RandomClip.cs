/*
 * Picks one named clip at random when the object is created and plays it on the object's
 * AudioSource. If the clip isn't loaded yet, it queues a download instead. On destroy or on
 * "stopBackgroundMusic", it either cancels that pending download or stops playback, depending on
 * whether a clip was assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomClip : MonoBehaviour
{

	public List<string> Clips;

	public void Awake()
	{
		if (Clips.Count == 0)
			return;
		// The integer overload of Random.Range excludes the maximum, so r runs from 0 to Count-1.
		int r = Random.Range(0, Clips.Count);
		string clipName = Clips[r];

		AudioClip clip = AssetBundleManager.LoadAsset<AudioClip>(clipName);
		if (clip == null)
		{
			AssetBundleManager.AssetBundleRef asset = AssetBundleManager.GetAssetRef(clipName);
			SoundDowloadQueue.Instance.AddTask(audio, clipName, asset.Url, asset.Version);
		}
		else
		{
			audio.clip = clip;
			audio.Play();
		}
	}

    public void Start()
    {    
		AddEventHandlers();
    }

    public void OnDestroy()
    {
		// A null clip means the download queued in Awake hasn't delivered the clip yet.
		if(audio.clip == null)
		{
			SoundDowloadQueue.Instance.RemoveRef(audio);
		}
		else
		{
			audio.Stop();
		}
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("stopBackgroundMusic", OnStopMusic);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("stopBackgroundMusic", OnStopMusic);
    }

    private void OnStopMusic(System.EventArgs args)
    {
		if(audio.clip == null)
		{
			SoundDowloadQueue.Instance.RemoveRef(audio);
		}
		else
		{
        	audio.Stop();
		}
    }
}
