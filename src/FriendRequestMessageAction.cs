using PlayerIOClient;
using UnityEngine;

/// <summary>
/// Another player has sent a friend request; the friends list shows it when it is next loaded.
/// </summary>
public class FriendRequestMessageAction : IMessageAction
{
    public FriendRequestMessageAction()
    {
    }

    public string Type
    {
        get
        {
            return "sv_fr_rq";
        }
    }

    public void UpdateAction(Message message)
    {
        Debug.Log("Friend request received");
    }

    public void InstantAction(Message message)
    {
    }
}
