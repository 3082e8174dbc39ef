/*
 * Shows which ModeType under modeInfo matches the current final game mode, records a newly picked
 * mode, and loads the game-play scene. Start and SetMode both set every option to the deselected
 * sprite before giving the chosen one the selected sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModePage : MonoBehaviour {
	public Sprite selected;
	public Sprite deselected;
	public Transform modeInfo;
	private void Start(){
		foreach (ModeType myModeInfo in modeInfo.GetComponentsInChildren<ModeType>()) {
			// Only the first matching option is highlighted. If none matches, no sprite is changed
			// and the scene's own sprites stay.
			if (myModeInfo.finalGameMode == GameModeManager.GetFinalMode ()) {
				foreach (ModeType myMode in modeInfo.GetComponentsInChildren<ModeType>()) {
					myMode.bg.sprite = deselected;
				}
				myModeInfo.bg.sprite = selected;
				break;
			}
		}
	}
	public void SetMode(ModeType myMode){
		foreach (ModeType otherModeInfo in modeInfo.GetComponentsInChildren<ModeType>()) {
			otherModeInfo.bg.sprite = deselected;
		}
		// The new mode goes to PlayerPrefs, PinManager.gPlayMode and GameModeManager.
		PlayerPrefs.SetInt ("MODE_SET", 1);
		PinManager.gPlayMode = myMode.finalGameMode;
		myMode.bg.sprite = selected;
		GameModeManager.SetFinalGameMode (myMode.finalGameMode);
	}
	/// <summary>
	/// Stops repeated taps from loading GamePlay twice. It is never reset here, so each instance
	/// loads the scene at most once.
	/// </summary>
	private bool playPressed = false;
	public void StartPlay(){
		if (playPressed)
			return;
		playPressed = true;
		PurchasePage.fromPurchase = true;
		GlobalData.playFromPurchase = true;
		Navigation.Instance.LoadLevel ("GamePlay");
	}
}
