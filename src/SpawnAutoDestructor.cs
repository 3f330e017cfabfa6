/*
 * Returns its object to the pool TimeOut seconds after each activation.
 */
using UnityEngine;

public class SpawnAutoDestructor : MonoBehaviour
{
	public float TimeOut = 1f;

	private void OnEnable()
	{
		Invoke("SpawnDestroy", TimeOut);
	}

	public void SpawnDestroy()
	{
		ObjectPoolSpawner.Destroy(base.gameObject);
	}
}
