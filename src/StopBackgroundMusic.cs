using System;
using UnityEngine;

/// <summary>
/// Stops the assigned AudioSource when "stopBackgroundMusic" is dispatched, and mutes or unmutes it
/// from the "music" preference at the stored "musicVolume". If none is set in the inspector, it
/// falls back to the source on its own GameObject.
/// </summary>
public class StopBackgroundMusic : MonoBehaviour, IEventListener
{
    public AudioSource AudioSource;

    public void Start()
    {
        if (AudioSource == null)
        {
            // If the GameObject has no AudioSource, this stays null and setting its volume throws.
            AudioSource = audio;
        }
        var music = PlayerPrefs.GetInt("music", 1) == 1;
        AudioSource.volume = music ? PlayerPrefs.GetFloat("musicVolume", 1) : 0;
        AddEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("stopBackgroundMusic", OnStopMusic);
        EventDispatcher.Instance.AddEventHandler("switchMusic", OnMusicSwitch);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("stopBackgroundMusic", OnStopMusic);
        EventDispatcher.Instance.RemoveEventHandler("switchMusic", OnMusicSwitch);
    }

    private void OnStopMusic(EventArgs args)
    {
        AudioSource.Stop();
    }

    private void OnMusicSwitch(EventArgs args)
    {
        var enabled = (args as BoolEventArgs).Value;
        AudioSource.volume = enabled ? PlayerPrefs.GetFloat("musicVolume", 1) : 0;
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }
}
