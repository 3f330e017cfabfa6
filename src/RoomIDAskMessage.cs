/// <summary>
/// Asks the service room for a level room that suits the player's fire power.
/// </summary>
public class RoomIDAskMessage : BaseMessage {
	public uint FirePower;

	public RoomIDAskMessage () : base("pl_ask_room_id") {
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FirePower);
	}
}
