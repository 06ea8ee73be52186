using System;
using UnityEngine;

/// <summary>
/// One pool of Spawner: cacheSize inactive copies of prefab, made under the spawner and handed out
/// round-robin.
/// </summary>
[Serializable]
public class ObjectCache
{
	public GameObject prefab;
	public int cacheSize = 10;

	private GameObject[] objects;
	private int cacheIndex = 0;

	public void Initialize(Transform parent)
	{
		objects = new GameObject[cacheSize];
		for(int i = 0; i < cacheSize; i++)
		{
			objects[i] = (GameObject)UnityEngine.Object.Instantiate(prefab);
			objects[i].SetActive(false);
			objects[i].name = objects[i].name + i;
			objects[i].transform.parent = parent;
		}
	}

	/// <summary>
	/// The next copy from the last one handed out that is not in play; when all are in play, the
	/// next one is taken back.
	/// </summary>
	public GameObject GetNextObjectInCache()
	{
		for(int i = 0; i < cacheSize; i++)
		{
			GameObject candidate = objects[(cacheIndex + i) % cacheSize];
			if(!candidate.activeSelf)
			{
				cacheIndex = (cacheIndex + i + 1) % cacheSize;
				return candidate;
			}
		}
		GameObject oldest = objects[cacheIndex];
		Spawner.Destroy(oldest);
		cacheIndex = (cacheIndex + 1) % cacheSize;
		return oldest;
	}

	public void MoveMyObjects(float gap)
	{
		for(int i = 0; i < cacheSize; i++)
		{
			if(objects[i].activeSelf) objects[i].transform.Translate(gap, 0f, 0f, Space.World);
		}
	}

	public void DestroyList()
	{
		if(objects == null) return;
		for(int i = 0; i < objects.Length; i++)
		{
			UnityEngine.Object.Destroy(objects[i]);
		}
		objects = null;
	}
}
