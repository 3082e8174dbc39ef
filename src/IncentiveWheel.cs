using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The IncentiveWheel scene's balance labels, which PurchaseAnim counts on there. The balance
/// follows the store every frame, as PurchasePage's does, so it shows the new amount once
/// PurchaseAnim's count ends.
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

	void Update () {
		UIBalance.text = "" + IStore.GetBalance ("vc");
	}
}
