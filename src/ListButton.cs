using UnityEngine;

/// <summary>
/// The settings button on the home screen; val is true while the settings options are open.
/// </summary>
public class ListButton : MonoBehaviour {

	public static ListButton Instance;

	public bool val;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Opens or closes the settings options; the slide runs on BonusCurrency, which owns them.
	/// </summary>
	public void ValueChange () {
		val = !val;
		BonusCurrency.Instance.StartCoroutine (BonusCurrency.Instance.ToggleSettingsOption ());
	}
}
