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
	/// Returns the Android id on every platform, without checking the runtime platform.
	/// </summary>
	public string GetPlatformBasedId () {
		return androidId;
	}

}
