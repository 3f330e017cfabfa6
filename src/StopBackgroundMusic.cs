using System;
using UnityEngine;

/// <summary>
/// Stops the assigned AudioSource when "stopBackgroundMusic" is dispatched. If none is set in the
/// inspector, it falls back to the source on its own GameObject.
/// </summary>
public class StopBackgroundMusic : MonoBehaviour, IEventListener
{
    public AudioSource AudioSource;

    public void Start()
    {
        if (AudioSource == null)
        {
            // If the GameObject has no AudioSource, this stays null and OnStopMusic will throw.
            AudioSource = audio;
        }
        AddEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("stopBackgroundMusic", OnStopMusic);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("stopBackgroundMusic", OnStopMusic);
    }

    private void OnStopMusic(EventArgs args)
    {
        AudioSource.Stop();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }
}
