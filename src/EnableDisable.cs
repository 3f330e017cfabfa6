/*
 * Activates the target when this component is enabled and deactivates it when disabled, inverted
 * by Reverse.
 */
using UnityEngine;

public class EnableDisable : MonoBehaviour 
{
	public GameObject target;
	public bool Reverse;
	
	protected void OnEnable () {
		
		if (target == null)
		{
			return;
		}
		
		target.SetActive(!Reverse);
		
	}
	
	void OnDisable () {
		
		if (target == null)
		{
			return;
		}
		
		target.SetActive(Reverse);
		
	}
}
