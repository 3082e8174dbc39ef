using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses lane items kept in the caller's lists. Copies are named as their prefab, which is how a
/// list holding copies of several prefabs hands back one of the right kind.
/// </summary>
public class ObjectPool
{
	public static ObjectPool Get = new ObjectPool ();

	/// <summary>
	/// Adds count inactive copies of prefab under parent to list.
	/// </summary>
	public static void PreloadObjects (int count, GameObject prefab, Transform parent, List<GameObject> list)
	{
		for (int i = 0; i < count; i++) {
			Make (prefab, parent, list);
		}
	}

	/// <summary>
	/// Hands back an inactive copy of prefab from list, or makes a new one into it; the caller
	/// activates it.
	/// </summary>
	public GameObject Object (GameObject prefab, Transform parent, List<GameObject> list)
	{
		for (int i = 0; i < list.Count; i++) {
			if (!list [i].activeSelf && list [i].name == prefab.name)
				return list [i];
		}
		return Make (prefab, parent, list);
	}

	static GameObject Make (GameObject prefab, Transform parent, List<GameObject> list)
	{
		GameObject go = UnityEngine.Object.Instantiate (prefab, parent);
		go.name = prefab.name;
		go.SetActive (false);
		list.Add (go);
		return go;
	}
}
