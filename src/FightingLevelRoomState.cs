/// <summary>
/// Fight-phase room state whose handlers are all empty: entering or leaving does nothing, and
/// messages and back clicks are dropped.
/// </summary>
public class FightingLevelRoomState : RoomState<LevelRoom>
{
    public FightingLevelRoomState(LevelRoom levelRoom, Messenger messenger) : base(levelRoom, messenger) { }

    public override void ReceiveMessage(BaseMessage message)
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnExit()
    {
    }

    public override void ClickOnBackButton()
    {
    }
}
