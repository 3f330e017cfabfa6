/*
 * On start, hides the FPS label and reports the configured status to any level room.
 */
using UnityEngine;


public class UpdateStatus : MonoBehaviour 
{
	public Statuses Status;
	public GameObject FpsLabel;

	void Start () 
	{
	    FpsLabel.SetActive(false);
		if (PlayerIONetwork.Instance.LevelRoom != null)
		    PlayerIONetwork.Instance.LevelRoom.UpdateStatus(Status);
	}

	void Update ()
    {
	
	}
}
