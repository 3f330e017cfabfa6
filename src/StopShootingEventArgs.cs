/*
 * Event payload with the connect user id of the player who stops shooting.
 */
using System;

public class StopShootingEventArgs : EventArgs
{
	public string ConnectUserId;
}
