/// <summary>
/// One entry of the friend list sent by the service room.
/// </summary>
public class FriendRecord
{
    public string ConnectUserId;
    public FriendStatus Status;
    public string RelationKey;
}
