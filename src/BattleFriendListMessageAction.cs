using PlayerIOClient;

/// <summary>
/// The friend list asked for by FriendListState, passed on as a "battleFriendList" event.
/// </summary>
public class BattleFriendListMessageAction : IMessageAction
{
    public BattleFriendListMessageAction()
    {
    }

    public string Type
    {
        get
        {
            return "pl_friend_list";
        }
    }

    public void UpdateAction(Message message)
    {
        var friendList = new FriendListMessage(message);
        EventDispatcher.Instance.Dispatch("battleFriendList", new SocialHubFriendsListEventArgs(friendList.Friends));
    }

    public void InstantAction(Message message)
    {
    }
}
