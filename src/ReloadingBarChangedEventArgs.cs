/*
 * Reload bar update for one weapon slot; its private values are set once in the constructor and
 * read only through the two getters.
 */
using System;

public class ReloadingBarChangedEventArgs : EventArgs
{
	private WeaponSlot _slot;

	private float _value;

	public ReloadingBarChangedEventArgs(WeaponSlot slot, float value)
	{
		this._slot = slot;
		this._value = value;
	}

	public WeaponSlot GetSlot()
	{
		return this._slot;
	}

	public float GetValue()
	{
		return this._value;
	}
}
