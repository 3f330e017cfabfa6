/*
 * Returns its object to the pool, either now or after a given delay.
 */
using UnityEngine;

public class TimedSpawnDestructor : MonoBehaviour
{
	public void SpawnDestroy()
	{
		ObjectPoolSpawner.Destroy(base.gameObject);
	}

	public void SpawnDestroyTimeouted(float timeout)
	{
		Invoke("SpawnDestroy", timeout);
	}
}
