using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// The level room's players, two values a player: id and status. The list is then announced as
/// "levelRoomPlayerList".
/// </summary>
public class PlayerListAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerListAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "sv_playerlist";
        }
    }

    public void UpdateAction(Message message)
    {
        var playerList = new Dictionary<string, int>();
        for (int i = 0; i + 1 < message.Count; i += 2)
        {
            playerList[message.GetString(i)] = message.GetInt(i + 1);
        }
        _room.SetPlayerList(playerList);
        EventDispatcher.Instance.Dispatch("levelRoomPlayerList");
    }

    public void InstantAction(Message message)
    {
    }
}
