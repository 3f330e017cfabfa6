/*
 * Event argument types that each carry one string to event handlers: a connect user id, a mech
 * name or a new user name.
 */
using System;
using UnityEngine;

public class EnemyEventArgs : EventArgs
{
	public string ConnectUserId;
	
	public EnemyEventArgs(string connectUserId)
	{
		ConnectUserId = connectUserId;
	}
}

public class MechNameEventArgs : EventArgs
{
	public string MechName;

	public MechNameEventArgs(string mechName)
	{
		MechName = mechName;
	}
}

public class UserNameChangedEventArgs : EventArgs
{
	/// <summary>
	/// New user name
	/// </summary>
	public string UserName;
	
	public UserNameChangedEventArgs(string userName)
	{
		UserName = userName;
	}
}
