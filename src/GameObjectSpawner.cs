/*
 * Instantiates prefabs by Resources path. Each path is loaded only on its first request, and the
 * loaded prefab is kept in a static dictionary for later calls. The second overload also places
 * the new object at a world position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GameObjectSpawner
{
	public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	public static GameObject Spawn(string str)
	{
		if (!GameObjectSpawner.prefabs.ContainsKey(str))
		{
			GameObjectSpawner.prefabs.Add(str, (Resources.Load(str, typeof(GameObject)) as GameObject));
		}
		return UnityEngine.Object.Instantiate<GameObject>(GameObjectSpawner.prefabs[str]);
	}
	public static GameObject Spawn(string str, Vector3 position)
	{
		GameObject spawned = GameObjectSpawner.Spawn(str);
		spawned.transform.position = position;
		return spawned;
	}
}
