using PlayerIOClient;

/// <summary>
/// The invited player agrees to fight.
/// </summary>
public class PlayerAgreedLevelRoomAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerAgreedLevelRoomAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "sv_agree";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.ReceiveMessage(new AgreeMessage(message));
    }

    public void InstantAction(Message message)
    {
    }
}
