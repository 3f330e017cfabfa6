using PlayerIOClient;

/// <summary>
/// A player's equipment, asked for by LevelRoom.AddPlayer; a listed player gets it and is then
/// reported as added, and the room's state gets the message.
/// </summary>
public class UserEquipmentResponseAction : IMessageAction
{
    private readonly LevelRoom _room;

    public UserEquipmentResponseAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "pl_user_eq_rp";
        }
    }

    public void UpdateAction(Message message)
    {
        var equipment = new UserEquipmentResponseMessage(message);
        var player = _room.Players.Find(x => x.ConnectUserId == equipment.ConnectUserId);
        if (player != null)
        {
            player.SetEquipment(equipment);
            _room.DispatchPlayerAdded(player);
        }
        _room.ReceiveMessage(equipment);
    }

    public void InstantAction(Message message)
    {
    }
}
