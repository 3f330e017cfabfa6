using UnityEngine;

/// <summary>
/// Carries the mech that was just unlocked, for UpdateUnlockedStatus.
/// </summary>
public class MechStorePanelInfoEventArgs : System.EventArgs
{
	public MechContext Context;
	
	public MechStorePanelInfoEventArgs(MechContext context)
	{
		Context = context;
	}
}
