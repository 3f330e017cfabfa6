/*
 * Ties the show-off panel's lifetime to other listeners. Enabling it dispatches "hideSlowly" and
 * starts listening for "showOffPanelStartSlideShow", which it relays as "startSlideshow";
 * disabling it dispatches "showSlowly" and stops listening. The camera button dispatches
 * "captureScreenshot".
 */
using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:19:55
/// Description:     Control del Slideshow
/// </summary>
public class ShowOffPanel : MonoBehaviour, IEventListener
{

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("showOffPanelStartSlideShow", StartSlideShow);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("showOffPanelStartSlideShow", StartSlideShow);
    }
	
	/// <summary>
	/// The subscription is bound to enable and disable, so a disabled panel does not relay
	/// slideshow starts.
	/// </summary>
	private void OnEnable ()
	{
		EventDispatcher.Instance.Dispatch("hideSlowly", null);
		AddEventHandlers();
	}

    private void OnDisable()
    {
        EventDispatcher.Instance.Dispatch("showSlowly", null);
        RemoveEventHandlers();
    }

    private void OnCameraClick()
    {
        EventDispatcher.Instance.Dispatch("captureScreenshot", null);
    }
    
    private void StartSlideShow(EventArgs args)
    {
        EventDispatcher.Instance.Dispatch("startSlideshow", null);
    }

    private void OnBackClicked()
    {
    }
}
