/// <summary>
/// The invited player agrees to fight.
/// </summary>
public class PlayerAgreedLevelRoomAction : PassToLevelRoomAction<AgreeMessage>
{
    public PlayerAgreedLevelRoomAction(LevelRoom room) : base(room, "sv_agree")
    {
    }
}
