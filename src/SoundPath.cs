/// <summary>
/// Hangar sounds by name, as ints for SoundEventArgs.
/// </summary>
public static class SoundPath
{
    public const int LevelUp = (int)HangarSound.LevelUp;
    // Played when the Facebook login reward is paid.
    public const int ButtonClicksPack1A = (int)HangarSound.Income;
}
