/// <summary>
/// Asks for the user name of a player; the answer is "userNameResponse".
/// </summary>
public class UserNameRequestMessage : BaseMessage {
	public string ConnectUserId;

	public UserNameRequestMessage (string connectUserId) : base("userNameRequest") {
		ConnectUserId = connectUserId;
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, ConnectUserId);
	}
}
