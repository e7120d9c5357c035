/*
 * Stand-in for the object pooling script that the game calls: recycled copies of a pooled prefab
 * wait inactive and are handed out again; without a pool, Spawn instantiates and Recycle destroys.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool {
	static Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();
	static Dictionary<Component, Component> spawned = new Dictionary<Component, Component>();

	public static void CreatePool<T>(T prefab) where T : Component {
		if (!pools.ContainsKey(prefab)) pools[prefab] = new List<Component>();
	}

	public static T Spawn<T>(T prefab, Vector3 position) where T : Component {
		List<Component> pool;
		if (!pools.TryGetValue(prefab, out pool)) return Object.Instantiate(prefab, position, Quaternion.identity);
		// Copies destroyed with an unloaded scene are not handed out again.
		pool.RemoveAll(c => !c);
		T obj;
		if (pool.Count > 0) {
			obj = (T)pool[0];
			pool.RemoveAt(0);
			obj.transform.position = position;
			obj.gameObject.SetActive(true);
		} else {
			obj = Object.Instantiate(prefab, position, Quaternion.identity);
		}
		spawned[obj] = prefab;
		return obj;
	}

	public static void Recycle<T>(this T obj) where T : Component {
		Component prefab;
		if (spawned.Remove(obj, out prefab)) {
			pools[prefab].Add(obj);
			obj.gameObject.SetActive(false);
		} else {
			Object.Destroy(obj.gameObject);
		}
	}
}
