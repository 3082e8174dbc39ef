using System;
using UnityEngine;

[Serializable]
public class Id {

	[SerializeField]
	private string androidId;

	[SerializeField]
	private string iOSId;

	/// <summary>
	/// Empty constructor for serialisation.
	/// </summary>
	public Id () {

	}

	public void SetAndroidId (string id) {
		androidId = id;
	}

	public string GetAndroidId () {
		return androidId;
	}

	public void SetiOSId (string id) {
		iOSId = id;
	}

	public string GetiOSId () {
		return iOSId;
	}

	/// <summary>
	/// Returns the iOS id in an iOS build and the Android id otherwise.
	/// </summary>
	public string GetPlatformBasedId () {
#if UNITY_IOS
		return iOSId;
#else
		return androidId;
#endif
	}

}
