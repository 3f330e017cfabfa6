/*
 * Immutable pair of slot and icon status; the weapon states send codes 0 to 3.
 */
using UnityEngine;

public class WeaponIconStatusEventArgs : System.EventArgs
{
	private int _slot;
	private int _status;
	
	public WeaponIconStatusEventArgs(int slot, int status)
	{
		_slot = slot;
		_status = status;
	}
	
	public int GetSlot()
	{
		return _slot;
	}

	public int GetStatus()
	{
		return _status;
	}
}
