/*
 * Object pool front end. Awake registers the first Spawner as the static instance and initializes
 * each ObjectCache under this transform. Spawn returns a cached instance when a cache's prefab
 * matches and instantiates otherwise. Destroy deactivates objects that Spawn handed out from a
 * cache and destroys anything else. MoveFloors and KillMyList work on the caches through the
 * static instance, which must be set.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using System.Collections;

[Serializable]
public class Spawner : MonoBehaviour
{
	[NonSerialized]
	public static Spawner spawner;

	public ObjectCache[] caches;

	//a HashTable can return which cache a particular object came from
	public Hashtable activeCachedObjects;
	public GameObject spawnObject;
	[NonSerialized]
	public static ObjectCache cacheFloors;
	
	public Spawner()
	{
	}
	
	public virtual void Awake()
	{
		// A later Spawner does not replace the registered one, but it still initializes its own
		// caches.
		if(spawner == null)
		{
			spawner = this;
		}
		
		spawnObject = gameObject;
		
		//for keeping track of the number of objects we're caching
		int _totalSize = 0;
		
		//initialize each ObjectCache that we contain
		for(int i = 0; i < caches.Length; i++)
		{
			caches[i].Initialize(spawnObject.transform);
			// The total sizes the hashtable; for example, caches of size 20 and 30 give an initial
			// capacity of 50.
			_totalSize += caches[i].cacheSize;
		}
		
		//the hashtable is initialized with the size of our total cache
		activeCachedObjects = new Hashtable(_totalSize);
	}
	
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
		ObjectCache _cacheInstance = null;
		
		if(spawner)
		{
			
			for(var i = 0; i < spawner.caches.Length; i++)
			{
				// There is no break, so if several caches hold the same prefab, the last one wins.
				if(spawner.caches[i].prefab == prefab) _cacheInstance = spawner.caches[i];
			}
			
		}
		
		if(_cacheInstance == null)
		{
			return (GameObject)GameObject.Instantiate(prefab, position, rotation);
		}
		
		//the object to spawn
		GameObject _objectToReturn = _cacheInstance.GetNextObjectInCache();
		_objectToReturn.transform.position = position;
		_objectToReturn.transform.rotation = rotation;
		_objectToReturn.SetActive(true);
		// Keys are the objects handed out from a cache; the value is true while an object is out
		// and false once Destroy returns it, and keys stay in the table afterwards.
		spawner.activeCachedObjects[_objectToReturn] = true;
		
		return _objectToReturn;
	}
	
	public static void Destroy(GameObject objectToDestroy)
	{
		if(spawner && spawner.activeCachedObjects.ContainsKey(objectToDestroy))
		{
			objectToDestroy.SetActive(false);
			spawner.activeCachedObjects[objectToDestroy] = false;
		}
		else UnityEngine.Object.Destroy(objectToDestroy);
	}
	
	public static void MoveFloors(float gap, GameObject prefab)
	{
		// The floor cache is looked up once and reused until KillMyList clears it.
		if(cacheFloors == null)
		{
			for(var i = 0; i < spawner.caches.Length; i++)
			{
				if(spawner.caches[i].prefab == prefab) 
				{
					cacheFloors = spawner.caches[i];
					break;
				}
			}
		}
		cacheFloors.MoveMyObjects(gap);
	}
	
	public static void KillMyList()
	{
		ObjectCache _cacheInstance = null;
		for(var i = 0; i < spawner.caches.Length; i++)
		{
			_cacheInstance = spawner.caches[i];
			_cacheInstance.DestroyList();
			_cacheInstance = null;

		}
		cacheFloors = null;
	}
}
