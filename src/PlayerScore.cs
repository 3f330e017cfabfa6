/// <summary>
/// One leaderboard row as read from BigDB.
/// </summary>
public class PlayerScore
{
    public string UserId;
    public string UserName;
    public int Rank;
    public uint Level;
}
