/*
 * Loads the sound and music checkboxes from preferences when the tab is enabled, with both on by
 * default. Each toggle saves 1 or 0 and dispatches the new value.
 */
using UnityEngine;

public class SoundTabOptions : MonoBehaviour 
{
	public UICheckbox SoundCheckbox;
	public UICheckbox MusicCheckbox;
	
	// Use this for initialization
	void OnEnable() 
	{
		SoundCheckbox.isChecked = PlayerPrefs.GetInt("sound", 1) == 1;
		MusicCheckbox.isChecked = PlayerPrefs.GetInt("music", 1) == 1;
	}
	
	void OnSoundCheckbox(bool value)
	{
		PlayerPrefs.SetInt("sound", value ? 1 : 0);
		// NGUISoundCheckSettings listens for "switchSound" and sets the UI volume from this value.
		EventDispatcher.Instance.Dispatch("switchSound", new BoolEventArgs(value));
	}
	
	void OnMusicCheckbox(bool value)
	{		
		PlayerPrefs.SetInt("music", value ? 1 : 0);

        EventDispatcher.Instance.Dispatch("switchMusic", new BoolEventArgs(value));
	}
}
