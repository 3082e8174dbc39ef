/*
 * Shakes a transform around a fixed position. ShakeCamera records the start position and the
 * settings. Update then jitters the transform inside a sphere until the duration in seconds runs
 * out, and puts the transform back once. While the game is paused, the shake stops and its
 * duration stays frozen.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;

	[SerializeField]
	private float shakeAmount = 0.7f;

	[SerializeField]
	private float decreaseFactor = 1.0f;

	private float shakeDuration = 0f;
	private Vector3 originalPos;
	private bool canShake;

	void Awake() {
		if (camTransform == null) {
			// With no transform assigned, it shakes its own object.
			camTransform = this.GetComponent(typeof(Transform)) as Transform;
		}
	}

	void OnEnable() {
		originalPos = camTransform.localPosition;
	}

	void Update() {
		if (GlobalData.isInPause)
			return;
		if (shakeDuration > 0) {
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shakeDuration -= Time.deltaTime;
			// Drops once per frame, not per second, and stops at zero. For example, amount 0.2 with
			// decay 0.05 gives 0.2, 0.15, 0.1.
			shakeAmount = Mathf.Max(0f, shakeAmount - decreaseFactor);
		} else if (canShake) {
			canShake = false;
			shakeDuration = 0f;
			// canShake makes this restore run once after a shake, so the position is not
			// overwritten every idle frame.
			camTransform.localPosition = originalPos;
		}
	}

	public void ShakeCamera(float amount, float duration,float decay) {
		canShake = true;
		// The transform returns to wherever it was when this shake began.
		originalPos = camTransform.localPosition;
		shakeDuration = duration;
		shakeAmount = amount;
		decreaseFactor = decay;
	}
}
