/*
 * Event payload that carries the MechContext of the robot to equip.
 */
using System;

public class EquipRobotEventArgs : EventArgs
{
	public MechContext Context;

	public EquipRobotEventArgs(MechContext context)
	{
		this.Context = context;
	}
}
