using PlayerIOClient;

/// <summary>
/// A friend's answer to a call to battle; the level room's state decides.
/// </summary>
public class AnswerToFightWithFriendMessageAction : IMessageAction
{
    private readonly LevelRoom _room;

    public AnswerToFightWithFriendMessageAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "pl_answer_to_friend";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.ReceiveMessage(new AnswerToFightWithFriendMessage(message));
    }

    public void InstantAction(Message message)
    {
    }
}
