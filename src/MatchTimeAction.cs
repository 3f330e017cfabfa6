using PlayerIOClient;

/// <summary>
/// Seconds to wait before asking the matching room for an opponent.
/// </summary>
public class MatchTimeAction : IMessageAction
{
    private readonly MatchingRoom _room;

    public MatchTimeAction(MatchingRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "matchTime";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.EnableTimer(message.GetInt(0));
    }

    public void InstantAction(Message message)
    {
    }
}
