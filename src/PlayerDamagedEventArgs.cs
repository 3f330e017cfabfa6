/*
 * Damage report with weapon type and slot, plus whether the damage was direct.
 */
using System;

internal class PlayerDamagedEventArgs : EventArgs
{
	public WeaponType WeaponType;

	public int WeaponSlot;

	public bool IsDirectDamage { get; set; }
}
