/*
 * Event payload that carries the MechContext of the robot being bought.
 */
using System;

public class BuyRobotEventArgs : EventArgs
{
	public MechContext Context;

	public BuyRobotEventArgs(MechContext context)
	{
		this.Context = context;
	}
}
