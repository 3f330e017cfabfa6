using UnityEngine;

/// <summary>
/// The initializer for mech store. Initializes the component for showing the mechs
/// </summary>
public class StorePanelInitializer : MonoBehaviour
{
    /// <summary>
    /// The list of mechs that will be shown in the store
    /// </summary>
    public MechStoreListView MechStoreListView;
    
	void Start ()
	{
        // The list is built in Start, so MechStoreListView must already be assigned in the scene.
        MechStoreListView.Init();
	}
}
