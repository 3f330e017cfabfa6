/// <summary>
/// The server passes on another player's invitation to fight.
/// </summary>
public class InvitationToFightMessage : BaseMessage {
	public string FromID;

	public InvitationToFightMessage (PlayerIOClient.Message message) : base("sv_invitationToBattle") {
		ValidateType(message);
		FromID = message.GetString(0);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FromID);
	}
}
