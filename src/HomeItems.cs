/*
 * Holds scene references to home-screen panels and bars; each Awake makes the latest instance the
 * static Instance.
 */
using UnityEngine;

public class HomeItems : MonoBehaviour {

	public static HomeItems Instance;

	public GameObject characterPanel;
	public GameObject incentivePanel;
	public GameObject play;
    public GameObject listLeft, listRight, title, settingsBar, goalBar;

	private void Awake() {
		Instance = this;
	}

	private void Start () {

	}


}
