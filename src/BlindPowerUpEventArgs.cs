/*
 * Payload of the blind event: how long, in seconds, it lasts.
 */
using System;

public class BlindPowerUpEventArgs : EventArgs
{
	public float Duration;
}
