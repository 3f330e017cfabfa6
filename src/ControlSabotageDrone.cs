/*
 * Shows a drone at a random spot while enemy control sabotage is active, and hides it when the
 * matching end event arrives.
 */
using System;
using UnityEngine;

public class ControlSabotageDrone : MonoBehaviour, IEventListener
{
	public GameObject Drone;

	private void Start()
	{
		AddEventHandlers();
	}

	private void OnDestroy()
	{
		// Unregistering stops the dispatcher from calling handlers on a destroyed object.
		RemoveEventHandlers();
	}

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("controlSabotageLineFromEnemy", OnControlSabotage);
		EventDispatcher.Instance.AddEventHandler("controlSabotageFromEnemyEnd", OnControlSabotageEnd);
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("controlSabotageLineFromEnemy", OnControlSabotage);
		EventDispatcher.Instance.RemoveEventHandler("controlSabotageFromEnemyEnd", OnControlSabotageEnd);
	}

	private void OnControlSabotage(EventArgs args)
	{
		// The local position is random within ±500 horizontally and ±300 vertically.
		Drone.transform.localPosition = new Vector3(UnityEngine.Random.Range(-500f, 500f), UnityEngine.Random.Range(-300f, 300f), 0f);
		Drone.SetActive(true);
	}

	private void OnControlSabotageEnd(EventArgs args)
	{
		Drone.SetActive(false);
	}
}
