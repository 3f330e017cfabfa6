using UnityEngine;

public class AllowQuit : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only on the frame the key is pressed, so this fires once per press.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			PlayerIONetwork.Instance.LevelRoom.CurrentState.ClickOnBackButton();
		}
	}
}
