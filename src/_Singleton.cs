/*
 * Lazily finds and caches an active scene object of type T.
 */
using UnityEngine;

public class _Singleton<T> : MonoBehaviour where T : MonoBehaviour{
	protected static T instance;

	public static T Instance{
		get{
			// If none exists, this returns null and searches again on the next access.
			if(instance == null){
				instance = (T) FindObjectOfType (typeof(T));
			}

			return instance;
		}
	}
}
