/*
 * Event payload that carries the BattlePlayer whose robot was built.
 */
using System;

public class RobotConstructedEventArgs : EventArgs
{
	public BattlePlayer Player;
}
