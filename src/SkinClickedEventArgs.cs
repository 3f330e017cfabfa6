using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:18:28
/// Description:     Aviso del click de la skin
/// </summary>
public class SkinClickedEventArgs : EventArgs
{
	public SkinItem Item;

	/// <summary>
	/// Carries the clicked item so listeners can read its skin context.
	/// </summary>
	public SkinClickedEventArgs (SkinItem item)
	{
		Item = item;
	}
}
