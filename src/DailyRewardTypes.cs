/// <summary>
/// Daily reward kinds; the names are stored in BigDB, so they must not change.
/// </summary>
public enum DailyRewardTypes
{
    SC,
    HC,
    DV,
    OF,
    DF
}
