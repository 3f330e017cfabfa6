using System;
using UnityEngine;

/// <summary>
/// Mutes or unmutes this object's audio source from the "sound" preference, at the stored
/// "soundVolume"; a missing audio source is skipped.
/// </summary>
public class SoundCheckSettings : MonoBehaviour, IEventListener
{
	// Use this for initialization
	void Start () 
	{
		AddEventHandlers();

        if(audio != null)
        {
    		var sound = PlayerPrefs.GetInt("sound", 1) == 1;
    		audio.volume = sound ? PlayerPrefs.GetFloat("soundVolume", 1) : 0;
        }
	}

	void OnDestroy()
	{
		RemoveEventHandlers();
	}
      
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("switchSound", OnSoundSwitch);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("switchSound", OnSoundSwitch);
    }

    private void OnSoundSwitch(EventArgs args)
    {
        var boolEvent = args as BoolEventArgs; 
        var enabled = boolEvent.Value;

        if (audio != null)
        {
            audio.volume = enabled ? PlayerPrefs.GetFloat("soundVolume", 1) : 0;
        }
    }
}
