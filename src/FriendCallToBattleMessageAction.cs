using PlayerIOClient;

/// <summary>
/// A friend calls this player to battle; the level room's state decides.
/// </summary>
public class FriendCallToBattleMessageAction : IMessageAction
{
    private readonly LevelRoom _room;

    public FriendCallToBattleMessageAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "pl_call_to_battle";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.ReceiveMessage(new FriendCallToBattleMessage(message));
    }

    public void InstantAction(Message message)
    {
    }
}
