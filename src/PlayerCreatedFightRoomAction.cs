using PlayerIOClient;

/// <summary>
/// The opponent has created the fight room.
/// </summary>
public class PlayerCreatedFightRoomAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerCreatedFightRoomAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "pl_create_room";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.ReceiveMessage(new CreatedFightRoomMessage(message));
    }

    public void InstantAction(Message message)
    {
    }
}
