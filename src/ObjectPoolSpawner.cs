/*
 * Scene-wide pooling entry point: Spawn finds or creates the cache for a prefab, takes a free
 * clone, then places, activates and records it. Destroy deactivates only clones it has recorded,
 * which returns them to their cache for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolSpawner : MonoBehaviour
{
	public static ObjectPoolSpawner Instance;

	private List<ObjectCache> _caches = new List<ObjectCache>();

	private Dictionary<object, bool> _activeCachedObjects = new Dictionary<object, bool>();

	public void Awake()
	{
		// Spawn and Destroy work only after this has run.
		Instance = this;
		Debug.Log("ObjectPoolSpawner was created");
	}

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		ObjectCache objectCache = null;
		if (Instance == null)
		{
			Debug.LogError("Can't create " + prefab.name + ", objects spawner instance ref is null");
			return null;
		}
		for (int i = 0; i < Instance._caches.Count; i++)
		{
			if (Instance._caches[i].ContainsPrefab(prefab))
			{
				objectCache = Instance._caches[i];
			}
		}
		if (objectCache == null)
		{
			Debug.Log("Create new cache for: " + prefab.name);
			objectCache = new ObjectCache();
			// A new cache starts with one clone and grows on demand.
			objectCache.Initialize(prefab);
			Instance._caches.Add(objectCache);
		}
		GameObject nextObjectInCache = objectCache.GetNextObjectInCache();
		if (nextObjectInCache == null)
		{
			return null;
		}
		nextObjectInCache.transform.position = position;
		nextObjectInCache.transform.rotation = rotation;
		nextObjectInCache.SetActive(true);
		Instance._activeCachedObjects[nextObjectInCache] = true;
		return nextObjectInCache;
	}

	public static void Destroy(GameObject objectToDestroy)
	{
		// Objects not spawned here are left untouched and only logged.
		if ((bool)Instance && Instance._activeCachedObjects.ContainsKey(objectToDestroy))
		{
			objectToDestroy.SetActive(false);
			// The entry is kept as false rather than removed, so the object stays known for later
			// Destroy calls.
			Instance._activeCachedObjects[objectToDestroy] = false;
		}
		else
		{
			Debug.LogWarning("spawn destroy, didn't destroy");
		}
	}
}
