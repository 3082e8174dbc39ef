/*
 * Thin static wrappers over PlayerPrefs that store booleans as ints 1 and 0; GetBool treats any
 * other value as false, including a missing key, which reads as 0.
 */
using UnityEngine;

public class SharedPreference : MonoBehaviour
{	
	public static void SetValue(string key, string value) 
	{
		PlayerPrefs.SetString(key, value);		
	}
			
	public static void SetValue(string key, int value) 
	{
		PlayerPrefs.SetInt(key, value);		
	}
	
	public static void SetValue(string key, float value) 
	{
		PlayerPrefs.SetFloat(key, value);		
	}

	public static void SetBool(string key, bool isTrue)
	{
		if (isTrue) {
			PlayerPrefs.SetInt (key, 1);
		} else {
			PlayerPrefs.SetInt (key, 0);
		}
	}

	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt (key) == 1 ? true : false;
	}

	public static int GetValue(string key) 
	{
		return PlayerPrefs.GetInt(key);		
	}
}
