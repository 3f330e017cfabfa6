/*
 * Immutable slot and owner player ID carried by the "weaponShoot" and "weaponStope" events.
 */
using UnityEngine;

public class WeaponShootEventArgs : System.EventArgs
{
	private int _slot;
	private string _ownerId;
	
	public WeaponShootEventArgs(int slot, string ownerId)
	{
		_slot = slot;
		_ownerId = ownerId;
	}
	
	public int GetSlot()
	{
		return _slot;
	}

	public string GetOwnerId()
	{
		return _ownerId;
	}
}
