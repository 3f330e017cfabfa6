/*
 * Event payload that carries one username string.
 */
using System;

public class SetUserNameEventArgs : EventArgs
{
	public string Username { get; set; }

	public SetUserNameEventArgs(string username)
	{
		this.Username = username;
	}
}
