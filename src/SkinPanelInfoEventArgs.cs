using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:18:46
/// Description:     Inicio del objeto de SkinContext y del material de Hangar
/// </summary>
public class SkinPanelInfoEventArgs : EventArgs
{
	/// <summary>
	/// Material defaults to Hangar; Context may be null, and SkinPanelView checks for that.
	/// </summary>
	public SkinPanelInfoEventArgs(SkinContext context, RobotMaterial material = RobotMaterial.Hangar)
	{
		Context = context;
		Material = material;
	}
	
	public SkinContext Context { get; set; }
	public RobotMaterial Material { get; set; }
}
