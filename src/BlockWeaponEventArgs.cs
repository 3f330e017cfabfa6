/*
 * Event payload that carries one integer weapon slot.
 */
using System;

public class BlockWeaponEventArgs : EventArgs
{
	public int Slot;

	public BlockWeaponEventArgs(int slot)
	{
		this.Slot = slot;
	}
}
