/// <summary>
/// Tells the fight room that a weapon slot of the sender stopped shooting; the slot travels as an
/// int.
/// </summary>
public class EndShootingMessage : BaseMessage {
	public string FromID;
	public string ToID;
	public WeaponSlot Slot;

	public EndShootingMessage (string fromId, string toId, WeaponSlot slot) : base(MessagesID.PlayerStoppedShooting) {
		FromID = fromId;
		ToID = toId;
		Slot = slot;
	}

	public EndShootingMessage (PlayerIOClient.Message message) : base(MessagesID.PlayerStoppedShooting) {
		ValidateType(message);
		FromID = message.GetString(0);
		ToID = message.GetString(1);
		Slot = (WeaponSlot)message.GetInt(2);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FromID, ToID, (int)Slot);
	}
}
