/// <summary>
/// Level-room state used while the player is outside the level room. Entering disconnects the room
/// if there is one, and a friend's battle call only raises a popup event carrying the caller's room
/// id, connect id and user name.
/// </summary>
internal class NotInRoomState : RoomState<LevelRoom>
{
    public NotInRoomState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
    }
    
    /// <summary>
    /// A friend's call while out of the level room is offered in a popup.
    /// </summary>
    public override void ReceiveMessage(BaseMessage message)
    {
        switch (message.Type)
        {
            case "pl_call_to_battle":
                FriendCallToBattleMessage call = (FriendCallToBattleMessage)message;
                EventDispatcher.Instance.Dispatch("callToBattlePopupShow", new CallToBattlePopupEventArgs(call.RoomID, call.PlayerConnectID, call.UserName));
                break;
        }
    }
    
    public override void OnEnter()
    {
        if (Room != null)
        {
            Room.Disconnect();
        }
    }

    public override void OnExit()
    {

    }

    public override void ClickOnBackButton()
    {

    }
}
