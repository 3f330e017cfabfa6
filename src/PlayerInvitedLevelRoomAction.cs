using PlayerIOClient;

/// <summary>
/// Another player invites this one to fight.
/// </summary>
public class PlayerInvitedLevelRoomAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerInvitedLevelRoomAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "sv_invitationToBattle";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.ReceiveMessage(new InvitationToFightMessage(message));
    }

    public void InstantAction(Message message)
    {
    }
}
