using UnityEngine;

/// <summary>
/// One mech of the former mech store grid; StoreButtonHandler reads its Context.
/// </summary>
public class StoreItem : MonoBehaviour
{
	public MechContext Context { get; private set; }
	
	public void Init(MechContext context)
	{
		Context = context;
	}
	
	/// <summary>
	/// Called by SelectStoreItemOnClick when this item is the one clicked.
	/// </summary>
	public void OnSelected()
	{
		Debug.Log("Selected: " + Context.Name);
	}
}
