/*
 * Acts as the losing trigger zone. A pin that counts for the current final mode is hidden and
 * starts GO. GO stops pin production, pauses the hammer's parent tweens, plays a sound, shakes the
 * camera and waits a second. After the wait it either reverses the hammer when a life was found or
 * raises game over. Spikes, stars, lives and power-ups that leave the zone are hidden.
 */
using System.Collections;
using UnityEngine;

public class End : MonoBehaviour {
	public GameObject cameraOb;

	void Start() {

	}
	private IEnumerator GO() {
		// WaitForSeconds runs on scaled time, so with a time scale of 0 the one-second wait would
		// never end.
		Time.timeScale = 1;
		// Both trigger handlers return early once this is false, so later hits do not start GO
		// again.
		PinManager.Instance.canProduce = false;
		LeanTween.pause(Hammer.Instance.gameObject.transform.parent.gameObject);
		// GetGameMode returns CLASSIC here, so charFail is the sound that plays.
		if (GameModeManager.GetGameMode() == GameMode.CLASSIC)
			SoundManager.Instance.PlaySound(SoundManager.Instance.charFail);
		else if (GameModeManager.GetGameMode() == GameMode.BOTTLE)
			SoundManager.Instance.PlaySound(SoundManager.Instance.glassBreak);
		else if (GameModeManager.GetGameMode() == GameMode.BULB)
			SoundManager.Instance.PlaySound(SoundManager.Instance.glassBreak);
		if (GameModeManager.GetFinalMode() == FinalGameMode.VANISH) {
			PinManager.Instance.SetAllFixed();
		}

		StartCoroutine(Action2.DoShake(cameraOb, 0.2f, 0.2f));

		PinManager.Instance.isToMove = false;
		
		yield return new WaitForSeconds(1);
		// With a life found, the hammer reverses instead of the game ending.
		if (PinManager.Instance.lifeFound) {
			StartCoroutine(Hammer.Instance.Reverse(2.5f, 0.5f));
		} else {
			Manager.GameOverEvent();
			yield return null;
		}
		yield break;
	}
	void OnTriggerEnter(Collider col) {
		if (!PinManager.Instance.canProduce)
			return;
		if (col.gameObject.layer == LayerMask.NameToLayer("Pin")) {
			// In TIME and COLOR modes, a pin does not end the game here.
			if (GameModeManager.GetFinalMode() != FinalGameMode.TIME && GameModeManager.GetFinalMode() != FinalGameMode.COLOR) {
				col.gameObject.SetActive(false);
				StartCoroutine(GO());
			}
			
			// In COLOR mode, only a pin whose name matches the current colorPin ends the game.
			if (GameModeManager.GetFinalMode() == FinalGameMode.COLOR && col.gameObject.name == PinManager.Instance.colorPin.ToString()) {
				col.gameObject.SetActive(false);
				StartCoroutine(GO());
			}
		}
		if (col.gameObject.layer == LayerMask.NameToLayer("Disable")) {
			col.gameObject.SetActive(false);
			if (col.gameObject.layer == LayerMask.NameToLayer("Life"))
				PinManager.Instance.noLife = false;
		}
	}
	private void OnTriggerExit(Collider col) {
		if (!PinManager.Instance.canProduce)
			return;
		// Leaving a Life object behind also sets noLife to false.
		if (col.gameObject.layer == LayerMask.NameToLayer("Spikes") || col.gameObject.layer == LayerMask.NameToLayer("Star") || col.gameObject.layer == LayerMask.NameToLayer("Life") || col.gameObject.layer == LayerMask.NameToLayer("Powerup")) {
			col.gameObject.SetActive(false);
			if (col.gameObject.layer == LayerMask.NameToLayer("Life"))
				PinManager.Instance.noLife = false;
		}
	}
}
