/// <summary>
/// Bot mech kinds; the order follows the bot weights in MechConstructor.
/// </summary>
public enum MechType
{
	Common,
	Premium,
	Unique,
	Xmas
}
