/*
 * Event payload that pairs a weapon type with the weapon slot it goes into.
 */
using System;

public class SwitchWeaponInSlotEventArgs : EventArgs
{
	public WeaponType WeaponType;

	public WeaponSlot WeaponSlot;

	public SwitchWeaponInSlotEventArgs(WeaponType weaponType, WeaponSlot weaponSlot)
	{
		this.WeaponType = weaponType;
		this.WeaponSlot = weaponSlot;
	}
}
