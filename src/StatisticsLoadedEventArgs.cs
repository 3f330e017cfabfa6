/*
 * Event payload that wraps a loaded PlayerIO DatabaseObject.
 */
using PlayerIOClient;
using System;

public class StatisticsLoadedEventArgs : EventArgs
{
	public DatabaseObject DBObject;

	public StatisticsLoadedEventArgs(DatabaseObject dbObject)
	{
		this.DBObject = dbObject;
	}
}
