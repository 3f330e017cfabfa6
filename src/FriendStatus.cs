/// <summary>
/// Relation of a friend record to the player.
/// </summary>
public enum FriendStatus
{
    Online,
    Offline,
    Confirmation,
    InviteFrom
}
