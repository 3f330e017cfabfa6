/*
 * Carries a power-up id for the list view's select and unequip events.
 */
using System;

public class PowerUpItemSelectEventArgs : EventArgs
{
	public string ItemId;

	public PowerUpItemSelectEventArgs(string id)
	{
		ItemId = id;
	}
}
