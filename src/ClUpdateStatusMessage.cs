/// <summary>
/// Tells the level room this player's status.
/// </summary>
public class ClUpdateStatusMessage : BaseMessage {
	public Statuses Status;

	public ClUpdateStatusMessage (Statuses status) : base("sv_status") {
		Status = status;
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, (int)Status);
	}
}
