/// <summary>
/// Invites the player TargetID in the level room to fight.
/// </summary>
public class InviteToBattleMessage : BaseMessage {
	public string TargetID;

	public InviteToBattleMessage (string targetId) : base("sv_inviteToBattle") {
		TargetID = targetId;
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, TargetID);
	}
}
