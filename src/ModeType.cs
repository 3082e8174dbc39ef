/*
 * Holds a game mode and the Image whose sprite ModePage swaps on selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeType : MonoBehaviour {
	public FinalGameMode finalGameMode;
	public Image bg;
}
