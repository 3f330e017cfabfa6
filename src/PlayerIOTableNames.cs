/// <summary>
/// String constants whose values equal their own names, so code refers to each key through one
/// shared definition.
/// </summary>
public class PlayerIOTableNames
{
    public const string LastLevelUpPopupLevel = "LastLevelUpPopupLevel";

    public const string PlayerStatistics = "PlayerStatistics";

    public const string LoseStreak = "LoseStreak";

    public const string WinStreak = "WinStreak";
    
    public const string BattlesAfterTutorial = "BattlesAfterTutorial";
}
