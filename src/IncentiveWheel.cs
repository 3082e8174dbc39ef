using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The IncentiveWheel scene's balance labels, which PurchaseAnim counts on there.
/// </summary>
public class IncentiveWheel : MonoBehaviour {

	public static IncentiveWheel Instance;

	public Text UIBalance, UIBalanceShadow;

	void Awake () {
		Instance = this;
	}

	void Start () {
		UIBalance.text = "" + IStore.GetBalance ("vc");
		UIBalanceShadow.text = UIBalance.text;
	}
}
