// Working replacement for the object pool library that src/ObjectPoolExtensions.cs wraps, written
// from that file's calls: a pool per prefab of recycled, inactive instances.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();
	static readonly Dictionary<GameObject, Component> spawned = new Dictionary<GameObject, Component>();

	public static void CreatePool<T>(T prefab) where T : Component
	{
		if (!pools.ContainsKey(prefab)) pools[prefab] = new List<Component>();
	}

	/// <summary>Reuses a recycled instance of the prefab, or instantiates one, active at the place given.</summary>
	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		CreatePool(prefab);
		var pool = pools[prefab];
		pool.RemoveAll(c => !c);
		T obj;
		if (pool.Count > 0)
		{
			obj = (T)pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			obj.transform.position = position;
			obj.gameObject.SetActive(true);
		}
		else obj = (T)Object.Instantiate(prefab, position, rotation);
		spawned[obj.gameObject] = prefab;
		return obj;
	}

	/// <summary>Deactivates a spawned instance back into its pool; destroys an object that came from no pool.</summary>
	public static void Recycle<T>(T obj) where T : Component
	{
		if (spawned.Remove(obj.gameObject, out var prefab))
		{
			obj.gameObject.SetActive(false);
			pools[prefab].Add(obj);
		}
		else Object.Destroy(obj.gameObject);
	}

	public static int Count<T>(T prefab) where T : Component
	{
		return pools.TryGetValue(prefab, out var pool) ? pool.Count : 0;
	}
}
