/// <summary>
/// One-based, as WeaponContext.Type holds it.
/// </summary>
public enum WeaponType
{
	MachineGun = 1,
	Cannon = 2,
	RocketLauncher = 3
}
