/// <summary>
/// Asks for the equipment of the player TargetID; the answer is a UserEquipmentResponseMessage.
/// </summary>
public class UserEquipmentRequestMessage : BaseMessage {
	public string TargetID;

	public UserEquipmentRequestMessage () : base("pl_user_eq_rq") {
	}

	public UserEquipmentRequestMessage (string targetId) : this() {
		TargetID = targetId;
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, TargetID);
	}
}
