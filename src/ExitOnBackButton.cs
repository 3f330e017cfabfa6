using UnityEngine;

public class ExitOnBackButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Fires once per press, not on every frame the key is held.
		if (Input.GetKeyDown(KeyCode.Escape))
		    AssetBundleManager.LoadScenes("Hangar"); 
	}
}
