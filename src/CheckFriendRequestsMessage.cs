/// <summary>
/// Asks the service room for pending friend requests; it carries no values.
/// </summary>
public class CheckFriendRequestsMessage : BaseMessage {
	public static readonly CheckFriendRequestsMessage Empty = new CheckFriendRequestsMessage();

	public CheckFriendRequestsMessage () : base("pl_ch_fr_rqs") {
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type);
	}
}
