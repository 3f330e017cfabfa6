/// <summary>
/// Tells the fight room that a power-up was used. Only the power-up id travels; the receiver looks
/// it up in the power-up catalogue.
/// </summary>
public class PowerUpMessage : BaseMessage {
	public PowerUpContext Context;

	public PowerUpMessage (PowerUpContext context) : base(MessagesID.PowerUp) {
		Context = context;
	}

	public PowerUpMessage (PlayerIOClient.Message message) : base(MessagesID.PowerUp) {
		ValidateType(message);
		Context = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance.GetContext(message.GetString(0));
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, Context.Id);
	}
}
