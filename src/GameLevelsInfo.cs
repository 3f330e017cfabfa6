/// <summary>
/// Returns XP to the next level: 12L^3 + 44L^2 + 100L + 68, which is 224 at level 1.
/// </summary>
public class GameLevelsInfo
{
    public GameLevelsInfo()
    {
    }

    public static int GetXpToNextLevel(int level)
    {
        int x = (100 + ((44 + (12 * level)) * (level))) * (level) + 68;
        return x;
    }
}
