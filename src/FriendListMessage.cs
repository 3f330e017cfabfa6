using System.Collections.Generic;

/// <summary>
/// Asks for the friend list; the answer holds three values a friend: id, status and relation key.
/// </summary>
public class FriendListMessage : BaseMessage {
	public List<FriendRecord> Friends = new List<FriendRecord>();

	public FriendListMessage () : base("pl_friend_list") {
	}

	public FriendListMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);
		for (int i = 0; i + 2 < message.Count; i += 3) {
			Friends.Add(new FriendRecord {
				ConnectUserId = message.GetString(i),
				Status = (FriendStatus)message.GetInt(i + 1),
				RelationKey = message.GetString(i + 2)
			});
		}
	}

	public override PlayerIOClient.Message GetMessage() {
		var message = PlayerIOClient.Message.Create(Type);
		foreach (FriendRecord friend in Friends) {
			message.Add(friend.ConnectUserId);
			message.Add((int)friend.Status);
			message.Add(friend.RelationKey);
		}
		return message;
	}
}
