/// <summary>
/// Icon shown on a blocked weapon.
/// </summary>
public enum BLockIconType
{
    NoBullets,
    OverHeat
}
