using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads each prefab from Resources once and hands out instances named exactly like the prefab,
/// so they can be found by that name later.
/// </summary>
public class Prefabs {
	
	private static Prefabs instance;
	
	private Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	
	public static Prefabs getInstance() {
		if (instance == null) {
			instance = new Prefabs();
		}
		return instance;
	}
	
	public static void destroy() {
		instance = null;
	}
	
	/// <summary>
	/// The instance keeps the prefab's own position, rotation and scale.
	/// </summary>
	public GameObject fetch(string resourcePath) {
		GameObject prefab;
		if (!cache.TryGetValue(resourcePath, out prefab)) {
			//fetch from disk
			prefab = Resources.Load(resourcePath) as GameObject;
			cache.Add(resourcePath, prefab);
		}
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		return go;
	}
}
