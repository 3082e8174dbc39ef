/*
 * Asks Unity to target 60 frames per second when the object wakes.
 */
using UnityEngine;

public class FPSHandler : MonoBehaviour {
	void Awake() {
		Application.targetFrameRate = 60;
	}
}
