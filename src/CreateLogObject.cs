/*
 * On start, adds a new LogGUI object with its log hidden, but only when no LogGUI component exists
 * in the scene yet.
 */
using UnityEngine;

public class CreateLogObject : MonoBehaviour {
	// Use this for initialization
	void Start () {
		var existingLogs = FindObjectsOfType(typeof(LogGUI));
		
		if (existingLogs.Length == 0)
		{
			GameObject LogGUIObj =new GameObject("LogGUI");
			LogGUI LogGUIObjScript = LogGUIObj.AddComponent<LogGUI>();
			
			LogGUIObjScript.ShowLog = false;
		}
	}
}
