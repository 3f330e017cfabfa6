/*
 * Event payload that carries the MechContext chosen for equipping.
 */
using System;

public class RobotChosenForEquipEventArgs : EventArgs
{
	public MechContext Context;

	public RobotChosenForEquipEventArgs(MechContext context)
	{
		this.Context = context;
	}
}
