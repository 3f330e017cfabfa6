/// <summary>
/// Info message for a friend request, holding the friend's nickname and user ID given to Init; Type
/// always reports FriendRequest.
/// </summary>
public class FriendRequestInfoMessage : InfoMessage
{
    public string FriendNickname;
    public string FriendUserID;

    public InfoMessageType Type
    {
        get { return InfoMessageType.FriendRequest; }
    }

    public void Init(string friendNickname, string friendUserID)
    {
        FriendNickname = friendNickname;
        FriendUserID = friendUserID;
    }
}
