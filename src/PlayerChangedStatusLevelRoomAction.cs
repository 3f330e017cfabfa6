/*
 * Hands each "sv_status" message to the level room as a player id and a status; nothing happens on
 * arrival.
 */
using PlayerIOClient;

/// <summary>
/// A player's new status: id and status.
/// </summary>
public class PlayerChangedStatusLevelRoomAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerChangedStatusLevelRoomAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "sv_status";
        }
    }

    public void UpdateAction(Message message)
    {
        // The int at index 1 is cast straight to Statuses: 0 is Idle, 1 Busy, 2 Ready.
        _room.UpdatePlayerStatus(message.GetString(0), (Statuses)message.GetInt(1));
    }

    public void InstantAction(Message message)
    {
    }
}
