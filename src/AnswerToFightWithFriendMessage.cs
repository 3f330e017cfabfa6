/// <summary>
/// A friend's answer to a call to battle; RoomID is the fight room once one exists, else empty;
/// UserName is the name that the answering friend's join data carries.
/// </summary>
public class AnswerToFightWithFriendMessage : BaseMessage {
	public bool Answer;
	public string RoomID;
	public string PlayerConnectID;
	public string UserName;

	public AnswerToFightWithFriendMessage (PlayerIOClient.Message message) : base("pl_answer_to_friend") {
		ValidateType(message);
		Answer = message.GetBoolean(0);
		RoomID = message.GetString(1);
		PlayerConnectID = message.GetString(2);
		UserName = message.GetString(3);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, Answer, RoomID, PlayerConnectID, UserName);
	}
}
