/// <summary>
/// Room state whose entry starts connecting the shared level room through the PlayerIONetwork
/// singleton; messages, exit and back clicks are ignored.
/// </summary>
public class ConnectingToLevelRoomState : RoomState<LevelRoom>
{
    public ConnectingToLevelRoomState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger) { }

    public override void ReceiveMessage(BaseMessage message)
    {
        
    }

    public override void OnEnter()
    {
        PlayerIONetwork.Instance.LevelRoom.Connect();
    }

    public override void OnExit()
    {
    }

    public override void ClickOnBackButton()
    {
    }
}
