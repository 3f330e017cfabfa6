/// <summary>
/// A friend calls this player to battle; RoomID is the caller's service room, UserName the caller's
/// name.
/// </summary>
public class FriendCallToBattleMessage : BaseMessage {
	public string PlayerConnectID;
	public string RoomID;
	public string UserName;

	public FriendCallToBattleMessage (PlayerIOClient.Message message) : base("pl_call_to_battle") {
		ValidateType(message);
		PlayerConnectID = message.GetString(0);
		RoomID = message.GetString(1);
		UserName = message.GetString(2);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, PlayerConnectID, RoomID, UserName);
	}
}
