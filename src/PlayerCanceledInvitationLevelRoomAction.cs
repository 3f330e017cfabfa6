using PlayerIOClient;

/// <summary>
/// The other player cancels the invitation.
/// </summary>
public class PlayerCanceledInvitationLevelRoomAction : IMessageAction
{
    private readonly LevelRoom _room;

    public PlayerCanceledInvitationLevelRoomAction(LevelRoom room)
    {
        _room = room;
    }

    public string Type
    {
        get
        {
            return "sv_cancel";
        }
    }

    public void UpdateAction(Message message)
    {
        _room.ReceiveMessage(new CancelMessage(message));
    }

    public void InstantAction(Message message)
    {
    }
}
