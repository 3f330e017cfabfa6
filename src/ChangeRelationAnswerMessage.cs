/// <summary>
/// Accepts (Agree) or rejects the friend request stored under RelationKey.
/// </summary>
public class ChangeRelationAnswerMessage : BaseMessage {
	public string RelationKey;
	public bool Agree;

	public ChangeRelationAnswerMessage () : base("pl_change_relation_answer") {
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, RelationKey, Agree);
	}
}
