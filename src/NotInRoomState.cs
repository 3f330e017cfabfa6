/// <summary>
/// Terminal state that disconnects from the level room on entry. The room may be null.
/// </summary>
internal class NotInRoomState : RoomState<LevelRoom>
{
    public NotInRoomState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger)
    {
    }
    
    public override void ReceiveMessage(BaseMessage message)
    {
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
