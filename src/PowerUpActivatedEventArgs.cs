/*
 * Event payload that carries the PowerUpContext that was activated.
 */
using System;

internal class PowerUpActivatedEventArgs : EventArgs
{
	public PowerUpContext Context;

	public PowerUpActivatedEventArgs(PowerUpContext context)
	{
		this.Context = context;
	}
}
