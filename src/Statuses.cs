/// <summary>
/// A player's level-room status, sent to the server as a number.
/// </summary>
public enum Statuses
{
    Idle = 0,
    Busy,
    Ready
}
