/*
 * Event payload that pairs a connect user id with its BehaviorType.
 */
using System;

public class PlayerConnectedEventArgs : EventArgs
{
	public string ConnectUserID;

	public BehaviorType Behavior;
}
