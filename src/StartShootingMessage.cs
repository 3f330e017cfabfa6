/// <summary>
/// Tells the fight room that a weapon slot of the sender started shooting.
/// </summary>
public class StartShootingMessage : BaseMessage {
	public string FromID;
	public string ToID;
	public int Slot;

	public StartShootingMessage (string fromId, string toId, int slot) : base(MessagesID.PlayerShooting) {
		FromID = fromId;
		ToID = toId;
		Slot = slot;
	}

	public StartShootingMessage (PlayerIOClient.Message message) : base(MessagesID.PlayerShooting) {
		ValidateType(message);
		FromID = message.GetString(0);
		ToID = message.GetString(1);
		Slot = message.GetInt(2);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FromID, ToID, Slot);
	}
}
