/// <summary>
/// The invited player agrees to fight the inviter.
/// </summary>
public class AgreeMessage : FromToTargetMessage {
	public AgreeMessage () : base(null, null, "sv_agree") {
	}

	public AgreeMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);
		FromID = message.GetString(0);
		TargetID = message.GetString(1);
	}

	public void Init(string fromId, string targetId) {
		FromID = fromId;
		TargetID = targetId;
	}
}
