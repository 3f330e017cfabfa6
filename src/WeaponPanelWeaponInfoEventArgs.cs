/*
 * Weapon panel data with a weapon context, an upgrade level and a slot, all set by the
 * constructor.
 */
using System;

public class WeaponPanelWeaponInfoEventArgs : EventArgs
{
	public WeaponContext Context;

	public int UpgradeLevel;

	public WeaponSlot Slot;

	public WeaponPanelWeaponInfoEventArgs(WeaponContext context, int upgradeLevel, WeaponSlot slot)
	{
		this.Context = context;
		this.UpgradeLevel = upgradeLevel;
		this.Slot = slot;
	}
}
