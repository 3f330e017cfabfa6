using UnityEngine;

public class RandomEnabler : MonoBehaviour
{
	public GameObject Target;
	//total time to swith from light to dark
	public float DarkMinDelay = 0.2f;
	public float DarkMaxDelay = 1.0f;
	//total time to switch from dark to light
	public float LightMinDelay = 0.2f;
	public float LightMaxDelay = 3f;
	
	private float currentDelay = 0.5f;
	 
	// Update is called once per frame
	private void Update ()
	{
		// Fires once the current delay has passed since the last switch; the first switch comes
		// about 0.5 s after start, since the last switch time starts at zero.
		if (Time.time - _lastSwitchTime > currentDelay)
		{
			Switch();
		}
	}
	
	private void Switch()
	{
		_lastSwitchTime = Time.time;
		Target.SetActive(!Target.activeSelf);
		// The next delay depends on the new state: visible uses the light range, hidden uses the
		// dark range.
		currentDelay = Target.activeSelf ? Random.Range(LightMinDelay, LightMaxDelay) : Random.Range(DarkMinDelay, DarkMaxDelay);
	}
	
	private float _lastSwitchTime;
}
