/// <summary>
/// Kinds of items shown in the level-up popup.
/// </summary>
public enum LevelUpItemType
{
    WeaponUpgrade,
    NewMech,
    MechUpgrade
}
