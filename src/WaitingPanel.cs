using System;
using Assets.Scripts.ServiceRoom.MessagePayload;
using UnityEngine;

/// <summary>
/// Packet of argument to change the label on the waiting panel.
/// </summary>
public class ChangeLabelOnWaitingPanelEventArgs : EventArgs
{
    /// <summary>
    /// The text to show.
    /// </summary>
    public string Text;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangeLabelOnWaitingPanelEventArgs" /> class.
    /// </summary>
    /// <param name="newtext">The text to show.</param>
    public ChangeLabelOnWaitingPanelEventArgs(string newtext)
    {
        this.Text = newtext;
    }
}

/// <summary>
/// Packet of argument to set the waiting timer.
/// </summary>
public class SetWaitingTimerEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SetWaitingTimerEventArgs" /> class.
    /// </summary>
    /// <param name="time">Time to set.</param>
    public SetWaitingTimerEventArgs(float time)
    {
        this.Time = time;
    }

    /// <summary>
    /// Gets or sets time.
    /// </summary>
    /// <value>The time.</value>
    /// <returns>Time.</returns>
    public float Time { get; set; }
}

/// <summary>
/// Show the waiting panel.
/// </summary>
public class WaitingPanel : MonoBehaviour, IEventListener
{
    /// <summary>
    /// First set value of the timer.
    /// </summary>
    public static readonly float kTimout = 15f;

    /// <summary>
    /// Save the label text.
    /// </summary>
    public UILabel Label;

    /// <summary>
    /// Save if the battle was canceled.
    /// </summary>
    private bool _isClose;

    /// <summary>
    /// Save the timeout for wainting friend window.
    /// </summary>
    private float _timer;

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("connectingEvent", this.OnConnnected);
        EventDispatcher.Instance.AddEventHandler("setWaitingTimer", this.OnSetTimer);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("connectingEvent", this.OnConnnected);
        EventDispatcher.Instance.RemoveEventHandler("setWaitingTimer", this.OnSetTimer);
    }

    /// <summary>
    /// EventTrigger when this game object is enabled.
    /// </summary>
    private void OnEnable()
    {
        // Each time it is shown the handlers are hooked up and the timer restarts at 15 seconds; a
        // setWaitingTimer event can replace that value.
        this.AddEventHandlers();
        this._timer = kTimout;
    }

    /// <summary>
    /// EventTrigger when this game object is disable.
    /// </summary>
    private void OnDisable()
    {
        this.RemoveEventHandlers();
    }

    /// <summary>
    /// EventTrigger when this game object is update.
    /// </summary>
    private void Update()
    {
        this._timer -= Time.deltaTime;
        // On timeout the room goes busy, the menu and failure popup are shown and an EnergyMessage
        // is sent; this repeats every frame while the panel stays active.
        if (this._timer < 0)
        {
            PlayerIONetwork.Instance.LevelRoom.SetState("busy");
            EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("MainMenuPanel"));
            EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.ConnectionFailedPopup));

            EnergyMessage answer = new EnergyMessage();
            PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(answer);

            return;
        }

        this.Label.text = string.Format("{0} ({1}s)", StringLocalization.Instance.Get("Han-WaitFrienPan-waitingForOpponent"), (int)this._timer);

        // A connection failure sets only a flag, and the back-out happens here on the next frame
        // in Update.
        if (this._isClose)
        {
            PlayerIONetwork.Instance.LevelRoom.CurrentState.ClickOnBackButton();
            EventDispatcher.Instance.Dispatch("windowManagerGoToMainPanel", new EventArgs());
            this._isClose = false;
        }
    }

    /// <summary>
    /// Connection event handle.
    /// </summary>
    /// <param name="args">The argument.</param>
    private void OnConnnected(EventArgs args)
    {
        ConnectingEventArgs data = args as ConnectingEventArgs;

        if (data.EventType == ConnectingEventType.ConnectionFailed)
        {
            this._isClose = true;
        }
    }

    /// <summary>
    /// Set timer handle.
    /// </summary>
    /// <param name="args">The argument.</param>
    private void OnSetTimer(EventArgs args)
    {
        SetWaitingTimerEventArgs data = args as SetWaitingTimerEventArgs;
        // Replaces the remaining time and does not add to it.
        this._timer = data.Time;
    }
}
