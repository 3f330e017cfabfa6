/*
 * Event payload that carries the connect user id of the player who left.
 */
using System;

internal class PlayerLeftEventArgs : EventArgs
{
	public string ConnectUserID;
}
