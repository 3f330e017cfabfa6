/// <summary>
/// String constants for power-up type names and parameter keys; the type values match those
/// switched on when adding statistics, and Type names the key read there.
/// </summary>
public class PowerUpType
{
	public const string Blind = "blind";

	public const string Repair = "repair";

	public const string Damage = "damage";

	public const string TemporaryShield = "shield";

	public const string InvertControl = "inversion";

	public const string ShutdownWeapon = "weaponBlock";
}

public class PowerUpParameters
{
	public const string RepairAmount = "repairCoefficent";

	public const string Type = "type";

	public const string Damage = "damage";

	public const string Duration = "duration";

	public const string DefenseCoefficent = "defenseCoefficent";

	public const string Name = "powerupname";

	public const string NumberOfWeaponsToInvert = "numberOfWeaponsToInvert";
}
