/*
 * Event payload that carries the RobotTemplate chosen for preview.
 */
using System;

public class RobotChosenForPreviewEventArgs : EventArgs
{
	public RobotTemplate RobotTemplate;

	public RobotChosenForPreviewEventArgs(RobotTemplate robotTemplate)
	{
		this.RobotTemplate = robotTemplate;
	}
}
