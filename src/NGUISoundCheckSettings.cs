/*
 * Sets NGUI's UI sound volume from the stored preferences on Start and again on each "switchSound"
 * event; the handler is removed on destroy.
 */
using System;
using UnityEngine;

public class NGUISoundCheckSettings : MonoBehaviour, IEventListener
{
	// Use this for initialization
	void Start () 
	{
		AddEventHandlers();
		
		// A missing "sound" key counts as on; on uses "soundVolume" (default 1) and off uses 0.
		var sound = PlayerPrefs.GetInt("sound", 1) == 1;
		NGUITools.soundVolume = sound ? PlayerPrefs.GetFloat("soundVolume", 1) : 0;
	}

	void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("switchSound", OnSwitchSound);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("switchSound", OnSwitchSound);
	}
	
	private void OnSwitchSound(EventArgs args)
	{
		// The cast expects a BoolEventArgs; any other type leaves boolEvent null.
		var boolEvent = args as BoolEventArgs; 
		var enabled = boolEvent.Value;
		
		NGUITools.soundVolume = enabled ? PlayerPrefs.GetFloat("soundVolume", 1) : 0;
	}
}
