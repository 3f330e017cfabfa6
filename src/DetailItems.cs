/// <summary>
/// Row kinds of the pack details popup.
/// </summary>
public enum DetailItems
{
	Mech,
	PowerUp,
	Skin,
	Weapon,
	Boost,
	Currency
}
