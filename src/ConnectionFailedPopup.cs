/*
 * Hides the popup's object when OnClose is called.
 */
using UnityEngine;

public class ConnectionFailedPopup : MonoBehaviour 
{
	private void OnClose()
	{
		this.gameObject.SetActive(false);
	}
}
