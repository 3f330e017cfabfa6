/// <summary>
/// A level-room message from one player to another. The type is given, so one class serves
/// several message names ("invitationReceived", "readyForBattle").
/// </summary>
public class FromToTargetMessage : BaseMessage {
	public string FromID;
	public string TargetID;

	public FromToTargetMessage (string fromId, string targetId, string type) : base(type) {
		FromID = fromId;
		TargetID = targetId;
	}

	/// <summary>
	/// Keeps the arriving message's type, which the room states switch on.
	/// </summary>
	public FromToTargetMessage (PlayerIOClient.Message message) : this(message.GetString(0), message.GetString(1), message.Type) {
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FromID, TargetID);
	}
}
