/// <summary>
/// String ids of the smuggler steps, saved in SyncPlayer.SmugglerStepId and used as keys by the
/// step tables in SmugglerHundler and ShowTimerMainMenu.
/// </summary>
public class SmugglerStepIds
{
	public const string Default         = "default";
	public const string MechSearching   = "mechSearching";
	public const string WeaponSearching = "weaponSearching";
	public const string FoundMech       = "foundMech";
	public const string FoundWeapon     = "foundWeapon";
	public const string OpenedMech      = "openedMech";
	public const string OpenedWeapon    = "openedWeapon";
}
