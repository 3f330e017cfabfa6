/*
 * Pairs a slot number with its power-up, which is null for an empty slot.
 */
using System;

public class PowerUpPanelPowerUpInfo : EventArgs
{
	public PowerUpContext Context;
	public int Slot;

	public PowerUpPanelPowerUpInfo(PowerUpContext context, int slot)
	{
		Context = context;
		Slot = slot;
	}
}
