/// <summary>
/// String identifiers for the fight and matching rooms.
/// </summary>
public class RoomsID
{
    public const string FightRoom = "FightRoom";
    public const string MatchingRoom = "MatchingRoom";
}
