/*
 * Accumulates frame time from Start until StopIt freezes and returns the total.
 */
using UnityEngine;

public class BattleTime : MonoBehaviour 
{
	public float time;
	public bool start;
	
	void Start()
	{
		time = 0;
		start = true;
	}
	
	void Update () 
	{
		if(start)
		time += Time.deltaTime;
	}
	
	public float StopIt() 
	{
		start = false;
		return time;
	}
}
