/// <summary>
/// Achievements earned in one battle.
/// </summary>
public enum BattleAchievement
{
    Victory,
    Defeat,
    Reaper,
    LoseStreak5,
    Mincer,
    Rocketer,
    HammerFist,
    Scoundrel,
    FullyEquipped
}
