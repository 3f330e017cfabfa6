using System;
using UnityEngine;

/// <summary>
/// Creation Date:   27-09-2013 15:34:52
/// Description:     Saber que paso esta el usuario del tutorial
/// </summary>
public class SmugglerStateEventArgs : EventArgs
{
	public int Step;

	/// <summary>
	/// Carries the tutorial step the user has reached.
	/// </summary>
	public SmugglerStateEventArgs (int step)
	{
		Step = step;
	}
}
