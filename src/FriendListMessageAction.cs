/*
 * Handles incoming pl_friend_list messages. UpdateAction parses the message into a
 * FriendListMessage and dispatches its friends on socialHubFriendsList, and InstantAction does
 * nothing.
 */
using PlayerIOClient;

public class FriendListMessageAction : IMessageAction
{
    public FriendListMessageAction()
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
        FriendListMessage m = new FriendListMessage(message);
        EventDispatcher.Instance.Dispatch("socialHubFriendsList", new SocialHubFriendsListEventArgs(m.Friends));
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
