/*
 * Switches the info hub between its Messages and Friends pop-ups. Each button click logs a Google
 * Analytics view, then shows one pop-up and hides the other. A backInfoHub event closes both
 * pop-ups. The handler is subscribed from Start until OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Info hub button hundler.
/// </summary>
public class InfoHubButtonHundler : MonoBehaviour, IEventListener
{
    #region MEMBERS

    public GameObject Messages; // Messages pop-up
    public GameObject Friends;  // Friens pop-up

    #endregion MEMBERS
    #region METHODS

    // Click on messages button
    public void OnClickMessages()
    {
        GoogleAnalytics.SendView("Info Hub");
        StartCoroutine(ChangeImage(Messages, Friends));
    }

    // Click on friends button
    public void OnClickFriends()
    {
        GoogleAnalytics.SendView("Social Hub");
        StartCoroutine(ChangeImage(Friends, Messages));
    }

    /// <summary>
    /// The new pop-up is activated first and the old one only after the frame ends, so both are
    /// shown for one frame and the hub never renders with neither.
    /// </summary>
    private IEnumerator ChangeImage(GameObject newActive, GameObject oldActive)
    {
        newActive.SetActive(true);
        yield return new WaitForEndOfFrame();
        oldActive.SetActive(false);
    }

    private void CloseAllPopup()
    {
        Friends.SetActive(false);
        Messages.SetActive(false);
    }

    private void Start()
    {
        // Add event handler
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        // Remove event handler
        RemoveEventHandlers();
    }

    #endregion METHODS
    #region IEventListener Members

    // Add event handlers
    public void AddEventHandlers()
    {
        // backInfoHub hides both pop-ups without starting a coroutine.
        EventDispatcher.Instance.AddEventHandler("backInfoHub", OnCloseInfoHub);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("backInfoHub", OnCloseInfoHub);
    }

    #endregion IEventListener Members

    private void OnCloseInfoHub(EventArgs args)
    {
        CloseAllPopup();
    }


}
