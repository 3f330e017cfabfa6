/// <summary>
/// Friends list room state
/// </summary>
public class FriendListState : RoomState<LevelRoom>
{
    // Set variables
    public FriendListState(LevelRoom levelRoom, Messenger messenger)
        : base(levelRoom, messenger)
    {
    }

    /// <summary>
    /// User clicked on an inactive friend's button and sent him an invitation.
    /// </summary>
    public void SendInvitePlayer(string connectUserId)
    {
        // Create a message
        AskFriendRoomIDMessage message = new AskFriendRoomIDMessage();
        message.TargetPlayerID = connectUserId;
        // A fresh invitation carries Idle as the target's status and no room ID yet.
        message.TargetPlayerStatus = (uint)Statuses.Idle;
        message.RoomID = string.Empty;

        // Send
        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(message);

        // Analytics
        GoogleAnalytics.SendEvent("Friend", "Call", string.Empty, 0);

        // Go to the waiting message
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingFriendPanel"));
    }

    /// <summary>
    /// Handle received messages
    /// </summary>
    public override void ReceiveMessage(BaseMessage message)
    {
    }

    /*=======================================================================================================*/

    // On entering state
    public override void OnEnter()
    {
        // Set room as busy
        Room.UpdateStatus(Statuses.Busy);

        // Add listener
        var messenger = PlayerIONetwork.Instance.ServiceRoomMessenger;
        // The listener is registered before the request goes out, so the friend list reply has a
        // handler when it arrives.
        messenger.AddMessageType(new BattleFriendListMessageAction());

        // Send friend list request
        PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(new FriendListMessage());
    }

    public override void OnExit()
    {
        // Remove any listener
        var messenger = PlayerIONetwork.Instance.ServiceRoomMessenger;
        // This name must match the type that BattleFriendListMessageAction registers under, or the
        // listener stays after leaving the state.
        messenger.RemoveMessageType("pl_friend_list");
    }

    public override void ClickOnBackButton()
    {
        Room.SetState("busy");
    }
}
