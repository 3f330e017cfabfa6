using PlayerIOClient;

/// <summary>
/// A player has joined the level room. One whose equipment is set at once (a bot) is reported as
/// added here; UserEquipmentResponseAction reports the others when their equipment arrives.
/// </summary>
public class PlayerJoinedLevelRoomAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerJoinedLevelRoomAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "pl_jnd_lr";
        }
    }

    public void UpdateAction(Message message)
    {
        string connectUserId = message.GetString(0);
        _room.AddPlayer(connectUserId);
        var player = _room.Players.Find(x => x.ConnectUserId == connectUserId);
        if (player.EquipmentLoaded)
        {
            _room.DispatchPlayerAdded(player);
        }
    }

    public void InstantAction(Message message)
    {
    }
}
