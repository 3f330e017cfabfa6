/// <summary>
/// Asks for a friend's service room to call the friend to battle; the answer carries the friend's
/// status and room id.
/// </summary>
public class AskFriendRoomIDMessage : BaseMessage {
	public string TargetPlayerID;
	public uint TargetPlayerStatus;
	public string RoomID;

	public AskFriendRoomIDMessage () : base("pl_ask_room") {
	}

	public AskFriendRoomIDMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);
		TargetPlayerID = message.GetString(0);
		TargetPlayerStatus = message.GetUInt(1);
		RoomID = message.GetString(2);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, TargetPlayerID, TargetPlayerStatus, RoomID);
	}
}
