/// <summary>
/// Cancels an invitation between two players: Code 0 is a cancel, 1 refuses a third player.
/// </summary>
public class CancelMessage : FromToTargetMessage {
	public int Code;

	public CancelMessage (string fromId, string targetId, int code) : base(fromId, targetId, "sv_cancel") {
		Code = code;
	}

	public CancelMessage (PlayerIOClient.Message message) : this(null, null, 0) {
		ValidateType(message);
		FromID = message.GetString(0);
		TargetID = message.GetString(1);
		Code = message.GetInt(2);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FromID, TargetID, Code);
	}
}
