using UnityEngine;

public class AllowQuit : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true every frame the key is held, so this can fire repeatedly.
		if(Input.GetKey(KeyCode.Escape)) {
			PlayerIONetwork.Instance.LevelRoom.CurrentState.ClickOnBackButton();
		}
	}
}
