/*
 * Places the object at the middle of one screen edge when it starts, converting a screen point to
 * world space through the main camera.
 */
using UnityEngine;

public class AllignScreenEdge : MonoBehaviour {
	public enum ScreenEdge { Left, Right, Bottom, Top }
	public AllignScreenEdge.ScreenEdge se;

	private void Start() {
		if (se == ScreenEdge.Left) {
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, 0));
			// Left and right keep the object's own height, so only the horizontal position moves
			// to the edge.
			pos.y = transform.position.y;
			transform.position = pos;
		}
		else if (se == ScreenEdge.Right) {
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f, 0));
			pos.y = transform.position.y;
			transform.position = pos;
		}
		else if (se == ScreenEdge.Bottom) {
			// Bottom and top take the whole converted point, including x at the screen centre.
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0, 0));
		}
		else if (se == ScreenEdge.Top) {
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height, 0));
		}
	}
}
