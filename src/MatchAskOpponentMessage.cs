/// <summary>
/// Asks the matching room for an opponent; the answer names the level room to meet in.
/// </summary>
public class MatchAskOpponentMessage : BaseMessage {
	public string RoomId = string.Empty;

	public MatchAskOpponentMessage () : base("matchAskOpponent") {
	}

	public MatchAskOpponentMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);
		RoomId = message.GetString(0);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, RoomId);
	}
}
