using PlayerIOClient;

/// <summary>
/// No opponent was found: the matching room is left as with the back button.
/// </summary>
public class PlayerNotFoundAction : IMessageAction
{
    private readonly MatchingRoom _room;

    public PlayerNotFoundAction(MatchingRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "matchPlayerNotFound";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.OnBackButtonClicked();
    }

    public void InstantAction(Message message)
    {
    }
}
