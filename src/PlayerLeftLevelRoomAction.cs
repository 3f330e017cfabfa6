/*
 * On "pl_lft", hands the leaving player's id, read from index 0, to the level room's RemovePlayer.
 */
using PlayerIOClient;

/// <summary>
/// A player has left the level room.
/// </summary>
public class PlayerLeftLevelRoomAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerLeftLevelRoomAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "pl_lft";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.RemovePlayer(message.GetString(0));
    }

    /// <summary>
    /// Arrival does nothing; removal waits for UpdateAction.
    /// </summary>
    public void InstantAction(Message message)
    {
    }
}
