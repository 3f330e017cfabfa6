using UnityEngine;

public class ExitOnBackButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Fires on every frame the key is held, not once per press.
		if (Input.GetKey(KeyCode.Escape))
		    AssetBundleManager.LoadScenes("Hangar"); 
	}
}
