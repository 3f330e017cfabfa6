/// <summary>
/// A friend's answer to a call to battle; the level room's state decides.
/// </summary>
public class AnswerToFightWithFriendMessageAction : PassToLevelRoomAction<AnswerToFightWithFriendMessage>
{
    public AnswerToFightWithFriendMessageAction(LevelRoom room) : base(room, "pl_answer_to_friend")
    {
    }
}
