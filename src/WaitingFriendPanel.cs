using System;
using UnityEngine;

/// <summary>
/// Show the waiting friend panel.
/// </summary>
public class WaitingFriendPanel : MonoBehaviour
{
    /// <summary>
    /// First set value of the timer.
    /// </summary>
    public static readonly float kTimer = 20f;

    /// <summary>
    /// Save the timeout for wainting friend window.
    /// </summary>
    private float _timer;

    /// <summary>
    /// Save the label text.
    /// </summary>
    public UILabel Text;

    /// <summary>
    /// EventTrigger when this game object is enabled.
    /// </summary>
    private void OnEnable()
    {
        // The countdown restarts at 20 seconds each time the panel is shown.
        _timer = kTimer;
        AddEventHandlers();
    }

    /// <summary>
    /// EventTrigger when this game object is disable.
    /// </summary>
    private void OnDisable()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// EventTrigger when this game object is update.
    /// </summary>
    private void Update()
    {
        _timer -= Time.deltaTime;
        // The seconds shown are truncated, so 0.9 seconds left shows "0s".
        Text.text = string.Format("{0} ({1}s)", StringLocalization.Instance.Get("Han-WaitFrienPan-waitingForFriend"), (int)_timer);

        if (_timer > 0)
        {
            return;
        }

        // Once the time runs out this dispatches every frame until something hides the panel.
        EventDispatcher.Instance.Dispatch("switchPanelToPreviousPanel", EventArgs.Empty);
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("declineToBattlePopupShow", OnShowDeclinePopup);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("declineToBattlePopupShow", OnShowDeclinePopup);
    }

    /// <summary>
    /// On show decline popup.
    /// </summary>
    /// <param name="args">Event argumento.</param>
    private void OnShowDeclinePopup(EventArgs args)
    {
        // Hiding the panel also runs OnDisable, which removes this handler.
        gameObject.SetActive(false);
    }
}
