/// <summary>
/// Filter tabs of the message and friend lists; cast to and from int.
/// </summary>
public enum Filter
{
    All,
    Level,
    Quest,
    Win,
    Request,
    Invites,
    Online
}
