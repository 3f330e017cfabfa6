/*
 * Event payload that carries the BattlePlayer that was added.
 */
using System;

public class PlayerAddedEventArgs : EventArgs
{
	public BattlePlayer Player;
}
