/*
 * Health update that pairs a new health value with the connect user id it belongs to.
 */
using System;

public class HealthChangedEventArgs : EventArgs
{
	public float NewHealth;

	public string ConnectUserId;
}
