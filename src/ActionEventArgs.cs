/*
 * Event payload carrying a callback for a listener to run and a time value.
 */
using System;

public class ActionEventArgs : EventArgs
{
	public delegate void OnCompleteDelegate();

	public float Time;

	public OnCompleteDelegate Action;

	public ActionEventArgs(OnCompleteDelegate action, float time)
	{
		Action = action;
		Time = time;
	}
}
