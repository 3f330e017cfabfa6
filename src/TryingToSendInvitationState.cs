/*
 * Level-room state held while a sent invitation waits to be acknowledged, with the waiting panel
 * shown. Messages go through a handler table built in the constructor. An "invitationReceived"
 * from the current opponent moves to "invitesent", and a "sv_cancel" from them moves the room
 * through "busy" to "connectingToLevelRoom". The back button sends a cancel and makes the same two
 * moves.
 */
using System.Collections.Generic;

public class TryingToSendInvitationState : RoomState<LevelRoom>
{
    #region Props&fields
    public delegate void MessageHandlerDelegate(BaseMessage MessagesID);

    public static readonly float kTimeout = 5;

    /// <summary>
    /// Maps message type to handler; any type not in the table is dropped by ReceiveMessage.
    /// </summary>
    private Dictionary<string, MessageHandlerDelegate> _handlers = new Dictionary<string, MessageHandlerDelegate>();
    #endregion

    public TryingToSendInvitationState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
        _handlers.Add("invitationReceived", this.ReceiveInviteReceivedMessage);
        _handlers.Add("sv_cancel", this.ReceiveCancelMessage);
    }
    
    public override void ReceiveMessage(BaseMessage message)
    {
        if (_handlers.ContainsKey(message.Type)) {
            _handlers[message.Type](message);
        }
    }

    public override void OnEnter()
    {
        Room.UpdateStatus(Statuses.Busy);
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingPanel"));
    }

    public override void OnExit()
    {

    }

    public override void ClickOnBackButton()
    {
        SendCancelMessage();
    }

    private void ReceiveInviteReceivedMessage(BaseMessage message)
    {
        if (NeedToIgnore(message)) return;
        Room.SetState("invitesent");
    }

    private void ReceiveCancelMessage(BaseMessage message)
    {
        if (NeedToIgnore(message)) return;
        Room.SetState("busy");
        Room.SetState("connectingToLevelRoom");
    }

    /// <summary>
    /// Returns true for any message whose FromID is not the connect id of Room.Opponent, so replies
    /// about other invitations are skipped.
    /// </summary>
    private bool NeedToIgnore(BaseMessage message)
    {
        FromToTargetMessage sampleMessage = message as FromToTargetMessage;
        bool messageFromCurrentEnemy = (sampleMessage.FromID == Room.Opponent.ConnectUserId);
        return !messageFromCurrentEnemy;   
    }

    private void SendCancelMessage()
    {
        // Sends a cancel to the current opponent with 0 as the third argument before leaving
        // through "busy" to "connectingToLevelRoom".
        Messenger.SendMessage(new CancelMessage(PlayerIONetwork.Instance.Player.ConnectUserId, Room.Opponent.ConnectUserId, 0));
        UnityEngine.Debug.Log("Invitation To player " + Room.Opponent.ConnectUserId + " has been cancelled");
        Room.SetState("busy");
        Room.SetState("connectingToLevelRoom");
    }
}
