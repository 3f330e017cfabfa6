/// <summary>
/// Changes the relation to another player: RelationAction 0 sends a friend request, 1 removes the
/// friend.
/// </summary>
public class ChangeRelationMessage : BaseMessage {
	public string FriendConnectID;
	public uint RelationAction;

	public ChangeRelationMessage () : base("pl_change_relation") {
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, FriendConnectID, RelationAction);
	}
}
