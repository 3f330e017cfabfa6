/// <summary>
/// A friend calls this player to battle; the level room's state decides.
/// </summary>
public class FriendCallToBattleMessageAction : PassToLevelRoomAction<FriendCallToBattleMessage>
{
    public FriendCallToBattleMessageAction(LevelRoom room) : base(room, "pl_call_to_battle")
    {
    }
}
