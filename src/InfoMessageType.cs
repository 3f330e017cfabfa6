/// <summary>
/// Kinds of info hub messages.
/// </summary>
public enum InfoMessageType
{
    FriendRequest
}
