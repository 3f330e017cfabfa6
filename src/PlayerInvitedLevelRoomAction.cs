/// <summary>
/// Another player invites this one to fight.
/// </summary>
public class PlayerInvitedLevelRoomAction : PassToLevelRoomAction<InvitationToFightMessage>
{
    public PlayerInvitedLevelRoomAction(LevelRoom room) : base(room, "sv_invitationToBattle")
    {
    }
}
