using UnityEngine;

/// <summary>
/// Spins about local Z at rotationSpeed degrees per second, independent of frame rate.
/// </summary>
public class ZRotation : MonoBehaviour {

	public float rotationSpeed = 20f;

	// Update is called once per frame
	private void Update () {
		gameObject.transform.Rotate (Vector3.forward * rotationSpeed * Time.deltaTime);
	}
}
