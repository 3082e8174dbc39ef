using UnityEngine;

public sealed class InputSystem : MonoBehaviour {
	public enum Axis {Hor,Vert};

	public Rect[] axisVert;
	public Rect[] axisHor;
	public bool snap = true;

	private Rect[] r_axisVert;
	private Rect[] r_axisHor;
	private static bool b_snap;
	private static float xMov;
	private static float yMov;
	private static float ratio = 0.5f;

	void Start() {
		b_snap = snap;
		r_axisVert = axisVert;
		r_axisHor = axisHor;
	}

	/// <summary>
	/// Every touch is checked for the axis's control; when none is on it the stored value decays.
	/// With no touches it returns 0 without decaying the stored value.
	/// </summary>
	public float GetAxis(Axis axis) {
		foreach (Touch t in Input.touches) {
			if (axis == Axis.Vert) {
				for(int i = 0;i < r_axisVert.Length ; i++) {
					if(r_axisVert[i].Contains(t.position)) {
						var v = 1;
						if(b_snap) return v;
						// With snap off the value ramps at 0.5 per second, taking 2 seconds to
						// reach 1.
						yMov = Mathf.MoveTowards(yMov,v,ratio*Time.deltaTime);
						return yMov;
					}
				}
			} else if (axis == Axis.Hor) {
				for(int i = 0;i < r_axisHor.Length ; i++) {
					if(r_axisHor[i].Contains(t.position)) {
						var v = 1;
						if(b_snap) return v;
						xMov = Mathf.MoveTowards(xMov,v,ratio*Time.deltaTime);
						return xMov;
					}
				}
			}
		}
		if (Input.touches.Length == 0)
			return 0;
		if (axis == Axis.Vert) {
			yMov = Mathf.MoveTowards(yMov,0,ratio*Time.deltaTime);
			return yMov;
		}
		xMov = Mathf.MoveTowards(xMov,0,ratio*Time.deltaTime);
		return xMov;
	}
}
