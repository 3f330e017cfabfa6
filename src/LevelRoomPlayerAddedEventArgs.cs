/*
 * Event data carrying the SyncPlayer passed to the constructor.
 */
using System;

public class LevelRoomPlayerAddedEventArgs : EventArgs
{
	public Assets.Scripts.Network.SyncPlayer Player;

	public LevelRoomPlayerAddedEventArgs(Assets.Scripts.Network.SyncPlayer player)
	{
		Player = player;
	}
}
