using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:18:21
/// Description:     Validador de mensajes para avisar que la skin fue pintada
/// </summary>
public class SkinPaintedEventArgs : EventArgs
{
	/// <summary>
	/// IsDone defaults to true. SkinPanelView matches TextureFileName against the selected skin's
	/// BodyPath.
	/// </summary>
	public SkinPaintedEventArgs (string textureFileName, bool isDone = true)
	{
		TextureFileName = textureFileName;
		IsDone = isDone;
	}
	
	public string TextureFileName { get; set; }	
	public bool IsDone { get; set; }
}
