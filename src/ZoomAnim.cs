using UnityEngine;

/// <summary>
/// Pulses this object's scale between 1 and 1.2 while the component is enabled (the life icon).
/// </summary>
public class ZoomAnim : MonoBehaviour {

	float time;

	/// <summary>
	/// Starts the pulse from its smallest size.
	/// </summary>
	public void PlayAnim () {
		time = 0;
	}

	void Update () {
		time += Time.deltaTime;
		// One pulse every half second.
		float scale = 1f + 0.2f * Mathf.Abs (Mathf.Sin (time * Mathf.PI * 2f));
		transform.localScale = new Vector3 (scale, scale, 1f);
	}
}
