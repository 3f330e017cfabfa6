/*
 * Event payload holding a start point and an end point in space.
 */
using System;
using UnityEngine;

public class TwoPointsEventArgs : EventArgs
{
	public Vector3 Start;

	public Vector3 End;

	public TwoPointsEventArgs(Vector3 start, Vector3 end)
	{
		Start = start;
		End = end;
	}
}
