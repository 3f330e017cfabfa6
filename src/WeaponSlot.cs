/// <summary>
/// Slots for the two weapon hands; First has the same value as Left, 0.
/// </summary>
public enum WeaponSlot
{
	Left = 0,
	Right = 1,
	First = Left
}
