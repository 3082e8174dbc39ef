using UnityEngine;

/// <summary>
/// Shared popup values: scales 0, 1 and the 1.3 overshoot, and one 0.2 s wait to yield, as in Wait.
/// </summary>
public class PV
{
	public static Vector3 VECTOR_0 = new Vector3 (0f, 0f, 0f);
	public static Vector3 VECTOR_1 = new Vector3 (1f, 1f, 1f);
	public static Vector3 VECTOR_1_P3 = new Vector3 (1.3f, 1.3f, 1.3f);
	public static WaitForSeconds WAIT_FOR_P2 = new WaitForSeconds (0.2f);
}
