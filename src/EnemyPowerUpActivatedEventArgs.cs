/*
 * Event data for an enemy power-up log entry: icon name, description and whether it was blocked.
 * The two-argument form sets Blocked to false.
 */
using System;

public class EnemyPowerUpActivatedEventArgs : EventArgs
{
    public string Icon;
    public string Description;
    public bool Blocked;

	public EnemyPowerUpActivatedEventArgs(string icon, string description, bool blocked)
	{
		Icon = icon;
		Description = description;
        Blocked = blocked;
	}

	public EnemyPowerUpActivatedEventArgs( string icon, string description ):this(icon, description, false)
	{}
}
