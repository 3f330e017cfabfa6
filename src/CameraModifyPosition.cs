/*
 * Tweens this camera for one second between two local framings. ModifyMode also zeroes the
 * parent's rotation, pulls back to z -42 and turns 20 degrees; DefaultMode returns to z -22 facing
 * straight ahead.
 */
using UnityEngine;

public class CameraModifyPosition : MonoBehaviour
{
	public void ModifyMode()
	{
		iTween.RotateTo(transform.parent.gameObject, iTween.Hash("rotation", Vector3.zero, "time", 1.0f, "islocal", true));
		iTween.MoveTo(transform.gameObject, iTween.Hash("position", new Vector3(0, 6, -42), "time", 1.0f, "islocal", true));
		iTween.RotateTo(transform.gameObject, iTween.Hash("rotation", new Vector3(0, -20, 0), "time", 1.0f, "islocal", true));
	}
	
	public void DefaultMode()
	{
		iTween.MoveTo(transform.gameObject, iTween.Hash("position", new Vector3(0, 6, -22), "time", 1.0f, "islocal", true));
		iTween.RotateTo(transform.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 1.0f, "islocal", true));
	}
	
}
