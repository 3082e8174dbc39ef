/*
 * Returns the direct children of a GameObject whose tag matches; grandchildren are not searched.
 */
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameObject[] FindGameObjectsWithTagInChild(GameObject parentGameObject, string tag)
	{
		return parentGameObject.transform.Cast<Transform>().Where(c => c.gameObject.tag == tag).Select(c => c.gameObject).ToArray();
	}
}
