/*
 * Event payload with the connect user id of the player who starts shooting.
 */
using System;

public class StartShootingEventArgs : EventArgs
{
	public string ConnectUserId;
}
