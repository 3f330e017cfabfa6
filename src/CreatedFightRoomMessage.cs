/// <summary>
/// Tells the opponent which fight room was created for the two players.
/// </summary>
public class CreatedFightRoomMessage : FromToTargetMessage {
	public string RoomID;

	public CreatedFightRoomMessage () : base(null, null, "pl_create_room") {
	}

	public CreatedFightRoomMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);
		FromID = message.GetString(0);
		TargetID = message.GetString(1);
		RoomID = message.GetString(2);
	}

	public void Init(string roomId, string fromId, string targetId) {
		RoomID = roomId;
		FromID = fromId;
		TargetID = targetId;
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FromID, TargetID, RoomID);
	}
}
