/// <summary>
/// Reports a hit on TargetId; the weapon type travels as an int. DamagerId is empty for a
/// power-up strike, which sets Damage instead of a weapon.
/// </summary>
public class PlayerHitMessage : BaseMessage {
	public string TargetId;
	public string DamagerId;
	public int WeaponSlot;
	public WeaponType WeaponType;
	public bool IsDirectHit;
	public int Damage;

	public PlayerHitMessage () : base(MessagesID.PlayerHit) {
	}

	public PlayerHitMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);
		TargetId = message.GetString(0);
		DamagerId = message.GetString(1);
		WeaponSlot = message.GetInt(2);
		WeaponType = (WeaponType)message.GetInt(3);
		IsDirectHit = message.GetBoolean(4);
		Damage = message.GetInt(5);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, TargetId, DamagerId, WeaponSlot, (int)WeaponType, IsDirectHit, Damage);
	}
}
