/*
 * Plays hangar sound effects when events are dispatched. "playSound" carries a HangarSound value
 * as an int plus an optional AudioSource, while "notEnoughCredits" and "notEnoughMaterialX" play
 * the Error clip. Start subscribes to these events and maps the inspector clips to HangarSound
 * values; OnDestroy removes the subscriptions. When an event gives no source, the component's
 * AudioSource is used, which Start fills from the attached audio component if it was left unset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HangarSounds : MonoBehaviour, IEventListener
{
    public AudioClip Achievment;
    public AudioClip LevelUp;
    public AudioClip Paint;
    public AudioClip Upgrade;
    public AudioClip Purchase;
    public AudioClip Error;
    public AudioClip Income;

    public AudioSource AudioSource;

    Dictionary<HangarSound, AudioClip> _sounds = new Dictionary<HangarSound, AudioClip>();

    void Start()
    {
		AddEventHandlers ();
        if (!AudioSource)
		{
		    if(audio)
            AudioSource = audio;
        }
        // Each HangarSound listed here maps to its inspector clip; a value not listed falls
        // through to GetSound's null result.
        _sounds[HangarSound.Achievement] = Achievment;
        _sounds[HangarSound.LevelUp] = LevelUp;
        _sounds[HangarSound.Paint] = Paint;
        _sounds[HangarSound.Upgrade] = Upgrade;
        _sounds[HangarSound.Purchase] = Purchase;
        _sounds[HangarSound.Error] = Error;
        _sounds[HangarSound.Income] = Income;

    }

    public void PlaySound(HangarSound sound, AudioSource source)
    {
        // A null source from the event falls back to this component's AudioSource; the clip may be
        // null if the sound has no mapping.
        AudioSource audioSource = source ?? AudioSource;
        audioSource.clip = GetSound(sound);
        audioSource.Play();
    }
	void OnDestroy()
	{
		RemoveEventHandlers ();
	}

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("playSound", OnPlaySound);
		EventDispatcher.Instance.AddEventHandler("notEnoughCredits", PlayErrorSound);
		EventDispatcher.Instance.AddEventHandler("notEnoughMaterialX", PlayErrorSound);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("playSound", OnPlaySound);
		EventDispatcher.Instance.RemoveEventHandler("notEnoughCredits", PlayErrorSound);
		EventDispatcher.Instance.RemoveEventHandler("notEnoughMaterialX", PlayErrorSound);
	}

	void PlayErrorSound (EventArgs args)
	{
		PlaySound (HangarSound.Error, null);
	}

	void OnPlaySound(EventArgs args) {
		SoundEventArgs e = args as SoundEventArgs;
		// SoundEnum is cast straight to HangarSound, so senders must use HangarSound's numeric
		// values.
		PlaySound((HangarSound)e.SoundEnum, e.Source);
	}

    AudioClip GetSound(HangarSound sound)
    {
        // An unmapped value gives a null clip instead of throwing.
        if (!_sounds.ContainsKey(sound))
        {
            return null;
        }

        return _sounds[sound];
    }
}
