/// <summary>
/// Hangar sounds, sent as ints in SoundEventArgs.
/// </summary>
public enum HangarSound
{
    Achievement,
    LevelUp,
    Paint,
    Upgrade,
    Purchase,
    Error,
    Income
}
