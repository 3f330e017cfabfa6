/// <summary>
/// Battle sounds by name, as ints for SoundEventArgs.
/// </summary>
public static class SoundsEnum
{
    // The enemy's shield plays the same sound as the shield power-up.
    public const int ShieldActivate = SoundEventTypes.SystemShieldingEquip;
}
