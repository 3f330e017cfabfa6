/*
 * Pool of clones of one prefab: a free, inactive clone is found by scanning round-robin from the
 * last position, and when all are active a new clone is added and the pool grows by one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectCache
{
	private GameObject _prefab;

	private List<GameObject> _objects;

	private int _cacheIndex;

	private int _cacheSize = 1;

	public void Initialize(GameObject prefab, int cacheSize = 1)
	{
		_prefab = prefab;
		_cacheSize = cacheSize;
		_objects = new List<GameObject>();
		for (int i = 0; i < _cacheSize; i++)
		{
			_objects.Add(Object.Instantiate(_prefab) as GameObject);
			_objects[i].SetActive(false);
			_objects[i].name += i;
		}
	}

	public GameObject GetNextObjectInCache()
	{
		GameObject gameObject = null;
		if (_objects == null)
		{
			return null;
		}
		// The index stays on the free object it finds, so repeated calls return that same object
		// until it is activated.
		for (int i = 0; i < _cacheSize; i++)
		{
			gameObject = _objects[_cacheIndex];
			if (!gameObject.activeSelf)
			{
				break;
			}
			_cacheIndex = (_cacheIndex + 1) % _cacheSize;
		}
		if (gameObject.activeSelf)
		{
			GameObject newObject = Object.Instantiate(_prefab) as GameObject;
			newObject.SetActive(false);
			_objects.Add(newObject);
			newObject.name = _prefab.name + _objects.Count;
			gameObject = newObject;
			_cacheSize++;
		}
		return gameObject;
	}

	public bool ContainsPrefab(GameObject prefab)
	{
		return _prefab == prefab;
	}
}
