/// <summary>
/// Asks the level room for its players; PlayerListAction handles the answer.
/// </summary>
public class PlayerListMessage : BaseMessage {
	public PlayerListMessage () : base("sv_playerlist") {
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type);
	}
}
