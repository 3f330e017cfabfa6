using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:18:38
/// Description:     Aviso del id de la skin
/// </summary>
public class SkinItemSelectEventArgs : EventArgs
{
	public string ItemId;

	/// <summary>
	/// Carries the skin id; SkinListView looks the item up by that name.
	/// </summary>
	public SkinItemSelectEventArgs (string itemId)
	{
		ItemId = itemId;
	}
}
