/*
 * Event payload that carries the BattlePlayer whose weapon was initialised.
 */
using System;

internal class WeaponInitalizedEventArgs : EventArgs
{
	public BattlePlayer Player;
}
