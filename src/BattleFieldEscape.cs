using System;
using UnityEngine;

public class BattleFieldEscape : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	 
		// GetKeyDown is true only on the frame the key is pressed, so this runs once per press.
		if (Input.GetKeyDown(KeyCode.Escape))
			Retreat();
	}
	
	private void Retreat()
	{
		// Network failures are logged and swallowed so the player still reaches the hangar.
		try
		{		
			PlayerIONetwork.Instance.LevelRoom.SetState("busy");
			if (PlayerIONetwork.Instance.FightRoomConnection != null)
			{
				PlayerIONetwork.Instance.FightRoomConnection.Disconnect();
				Debug.Log("disconnect from fight room");
			}
		}
		catch (System.Exception)
		{
			Debug.LogError("Retreat error");
		}

		// reset timeScale
		Time.timeScale = 1.0f;
		// Time scale is reset first, because a paused battle would otherwise leave the hangar
		// frozen.
		AssetBundleManager.LoadScenes("Hangar"); 
		Resources.UnloadUnusedAssets();
	}
}
