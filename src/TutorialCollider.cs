using UnityEngine;

/// <summary>
/// Marks the moment a pin reaches the spot under the hammer. Hammer reads gotHit to allow the
/// tutorial tap (and the doNotDie swing) and clears it on each swing.
/// </summary>
public class TutorialCollider : MonoBehaviour {

	public static bool gotHit;

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.layer == LayerMask.NameToLayer ("Pin")) {
			gotHit = true;
			// In the tutorial the hand shows the player when to tap.
			if (GlobalData.isInTutorial)
				PinManager.Instance.tapHand.SetActive (true);
		}
	}
}
