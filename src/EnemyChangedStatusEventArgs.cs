/*
 * Event payload that carries an enemy's new Statuses value.
 */
using System;

public class EnemyChangedStatusEventArgs : EventArgs
{
	public Statuses Status;

	public EnemyChangedStatusEventArgs(Statuses status)
	{
		this.Status = status;
	}
}
