/// <summary>
/// The other player cancels the invitation.
/// </summary>
public class PlayerCanceledInvitationLevelRoomAction : PassToLevelRoomAction<CancelMessage>
{
    public PlayerCanceledInvitationLevelRoomAction(LevelRoom room) : base(room, "sv_cancel")
    {
    }
}
