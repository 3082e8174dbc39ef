/*
 * Shared WaitForSeconds objects, built once when the class is first used, so coroutines can yield
 * them instead of allocating a new wait each time; for example, SP_2_5 holds 0.25 seconds and S_5
 * holds 5.
 */
using UnityEngine;

public class Wait
{
	public static WaitForSeconds S_5 = new WaitForSeconds (5f);
	public static WaitForSeconds SP_4 = new WaitForSeconds (0.4F);

	public static WaitForSeconds SP_5 = new WaitForSeconds (0.5F);
	public static WaitForSeconds SP_1 = new WaitForSeconds (0.1f);
	public static WaitForSeconds SP_2 = new WaitForSeconds (0.2f);
	public static WaitForSeconds SP_3 = new WaitForSeconds (0.3f);
	public static WaitForSeconds SP_2_5 = new WaitForSeconds (0.25f);
	public static WaitForSeconds S_1 = new WaitForSeconds (1f);
	public static WaitForSeconds S_2 = new WaitForSeconds (2f);
	public static WaitForSeconds S_4 = new WaitForSeconds (4f);

	public static WaitForSeconds SP_01 = new WaitForSeconds (0.01F);
	public static WaitForSeconds SP_04 = new WaitForSeconds (0.04f);
	public static WaitForSeconds SP_05 = new WaitForSeconds (0.05f);
	public static WaitForSeconds SP_06 = new WaitForSeconds (0.06f);
}
