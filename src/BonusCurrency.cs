/*
 * Drives the bonus-currency and unlock panel: it picks which incentive button shows, pays out
 * currency with effects, and slides the Facebook and settings panels in and out. Progress is kept
 * in PlayerPrefs as integer flags (1 for done) for the Facebook actions and the first bonus, plus
 * a timestamp string for the daily offer. The static isNeedToShow flag, which each celebration
 * clears, decides in Start whether the icons appear or stay hidden. ShowCelebration saves the
 * offer time, and CheckToShowDailyOffer later compares it against a six-hour window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class BonusCurrency : MonoBehaviour {

	public const string FB_LIKED = "FB_LIKED";
	public const string FB_INVITED = "FB_INVITED";
	public const string FB_SHARED = "FB_SHARED";
	public const string DAILY_OFFER_TIME = "DAILY_OFFER_TIME";

	//singleton
	public static BonusCurrency Instance;

	/// <summary>
	/// Static, so it outlives this component; once a celebration clears it, later Start calls hide
	/// the incentive icons.
	/// </summary>
	public static bool isNeedToShow = true;

	public GameObject watchAdButton;
	public GameObject successButton;
	public GameObject successButton80;
	public GameObject freeButton;
	public GameObject likeButton;
	public GameObject shareButton;

	public GameObject characterUnlockSuccess;
	public GameObject unlockCharacterButton;
	public Image characterImage;
	public ParticleSystem characterUnclockSuccesParticle;

	public GameObject language;
	public GameObject music;
	public ParticleSystem successParticle;
	public ParticleSystem successParticle80;

	public Transform fbOption;
	public Transform settingsOption;

	bool isOpenedFBOptions;
	bool isOpenedSettingsOptions;

	/// <summary>
	/// Only the first instance to wake is kept in Instance; later ones leave it unchanged.
	/// </summary>
	private void Awake() {
		if (Instance == null) {
			Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		CheckFBStatus ();
		if (isNeedToShow) {
			ShowIncentiveIcons ();
		} else {
			HideIncentiveIcons ();
		}
	}

	//will show when not yet watched the ad and daily offer time is not yet reached
	public void ShowFreeIcon(){
		freeButton.SetActive (true);
		watchAdButton.SetActive (false);
		successButton.SetActive (false);
		successButton80.SetActive (false);
	}

	//show ads or daily offer which ever met the condition
	public void ShowIncentiveIcons() {
		// Checks run in order: daily offer, then first-ever bonus, then ad availability. If none
		// holds, the buttons keep whatever state they had.
		if (CheckToShowDailyOffer ()) {
			ShowFreeIcon ();
		} else if (IsBonusFirstTime ()) {
			ShowFreeIcon ();
		} else if (AdService.IsVideoAvailable ()) {
			watchAdButton.SetActive (true);
			successButton.SetActive (false);
			freeButton.SetActive (false);
			successButton80.SetActive (false);
		}
	}

	public void HideIncentiveIcons() {
		successButton.SetActive (false);
		watchAdButton.SetActive (false);
		freeButton.SetActive (false);
		successButton80.SetActive (false);
	}

	public void ShowCelebration(){
		// The first-ever bonus pays 80 and sets the flag, so later calls pay 25. Both paths stamp
		// the offer time, so CheckToShowDailyOffer stays false for the next six hours.
		if (IsBonusFirstTime ()) {
			PlayerPrefs.SetInt ("IsBonusFirstTime", 1);
			successButton80.SetActive (true);
			successButton.SetActive (false);
			// Stop before Play restarts the effect from its beginning even if it is still playing.
			successParticle80.Stop ();
			successParticle80.Play ();
			PurchaseAnim.Instance.GiveCurrency (80);
		} else {
			PurchaseAnim.Instance.GiveCurrency (25);
			successButton.SetActive (true);
			successButton80.SetActive (false);
		}
		watchAdButton.SetActive (false);
		freeButton.SetActive (false);
		successParticle.Stop ();
		successParticle.Play ();
		SoundManager.Instance.PlaySound (SoundManager.Instance.bonusPoint);
		isNeedToShow = false;
		SaveCurrentTime (DAILY_OFFER_TIME);
	}

	//show custom amount of currency
	public void ShowCelebration(int amount){
		// Unlike the parameterless overload, this does not stamp DAILY_OFFER_TIME or touch the
		// first-bonus flag.
		IStore.Give ("vc", amount);
		successButton.SetActive (true);
		successButton80.SetActive (false);
		watchAdButton.SetActive (false);
		freeButton.SetActive (false);
		successParticle.Stop ();
		successParticle.Play ();
		SoundManager.Instance.PlaySound (SoundManager.Instance.bonusPoint);
		isNeedToShow = false;
	}

	//set the done button status of fb
	public void SetStatus(bool done, string key) {
		PlayerPrefs.SetInt (key, done == true ? 1 : 0);
	}

	/// <summary>
	/// Only the like and share buttons are dimmed; FB_INVITED is not checked here.
	/// </summary>
	public void CheckFBStatus (){
		if (IsAlreadyDone (FB_LIKED)) {
			DisableButton (likeButton);
		}

		if (IsAlreadyDone (FB_SHARED)) {
			DisableButton (shareButton);
		}
	}

	public static bool IsAlreadyDone (string key){
		// A missing key reads as 0 from PlayerPrefs.GetInt, so an action never recorded counts as
		// not done.
		return PlayerPrefs.GetInt (key) == 1 ? true : false;
	}

	private void DisableButton(GameObject button) {
		// Unity's bool conversion is false for a null or destroyed object, so a missing button, or
		// a button with no child named "Image", is skipped.
		if(button) {
			Transform imageTransform = button.transform.Find ("Image");
			if (imageTransform) {
				Image image = imageTransform.gameObject.GetComponent <Image> ();
				// The image is found once into image, but its colour is read through a second Find.
				image.color = Colors.Alpha (button.transform.Find ("Image").gameObject.GetComponent <Image> ().color, 100f);
			}
		}
	}

	/// <summary>
	/// Does nothing when the panel is closed; otherwise it marks the panel closed first and then
	/// waits for the one-second slide to x = -400.
	/// </summary>
	public IEnumerator HideFBOption() {
		if (isOpenedFBOptions) {
			isOpenedFBOptions = false;
			yield return StartCoroutine (Action2.MoveTo (fbOption.gameObject, new Vector3 (-400.0f, fbOption.localPosition.y, fbOption.localPosition.z), 1.0f));
		}
	}

	/// <summary>
	/// Opening activates both buttons and starts a 0.6 second slide to x = 0 without waiting for
	/// it; closing waits for the one-second slide back to -400. The flag flips before any movement
	/// starts.
	/// </summary>
	public IEnumerator ToggleFBOption() {
		if (!isOpenedFBOptions) {
			isOpenedFBOptions = true;

			likeButton.SetActive (true);
			shareButton.SetActive (true);
			StartCoroutine (Action2.MoveTo (fbOption.gameObject, new Vector3 (0.0f, fbOption.localPosition.y, fbOption.localPosition.z), 0.6f));
		} else {
			isOpenedFBOptions = false;
			yield return StartCoroutine (Action2.MoveTo (fbOption.gameObject, new Vector3 (-400.0f, fbOption.localPosition.y, fbOption.localPosition.z), 1.0f));
		}

		yield return null;
	}

	public IEnumerator HideSettingsOption() {
		// Unlike HideFBOption, the flag is cleared only after the slide finishes, so a toggle
		// during the slide still sees the panel as open.
		if (isOpenedSettingsOptions) {
			yield return StartCoroutine (Action2.MoveTo (settingsOption.gameObject, new Vector3 (200.0f, settingsOption.localPosition.y, settingsOption.localPosition.z), 1.0f));
			isOpenedSettingsOptions = false;
		}
	}

	public IEnumerator ToggleSettingsOption() {
		// Starts closing the Facebook panel without waiting, so both panels can move at the same
		// time.
		StartCoroutine (HideFBOption ());
		if (!isOpenedSettingsOptions) {
			isOpenedSettingsOptions = true;
			music.SetActive (true);
			language.SetActive (true);
			StartCoroutine (Action2.MoveTo (settingsOption.gameObject, new Vector3 (0.0f, settingsOption.localPosition.y, settingsOption.localPosition.z), 0.6f));
		} else {
			isOpenedSettingsOptions = false;
			yield return StartCoroutine (Action2.MoveTo (settingsOption.gameObject, new Vector3 (200.0f, settingsOption.localPosition.y, settingsOption.localPosition.z), 1.0f));
		}
	}

	//calculate if current daily offer time has reached.
	public static bool CheckToShowDailyOffer () {
		string dt = PlayerPrefs.GetString (DAILY_OFFER_TIME);

		// On the first call no time is stored yet, so the current time is saved and the result is
		// false; the offer can first appear six hours later.
		if (dt == string.Empty) {
			SaveCurrentTime (DAILY_OFFER_TIME);
		} else {
			DateTime time = GetTime (dt);
			DateTime now = DateTime.Now;

			//check and return if the diff is at least 6 hours
			if ((now - time).TotalHours >= 6) {
				return true;
			}
		}
		return false;
	}

	private static DateTime GetTime (string timeString) {
		// Reads back the six underscore-separated integers written by SaveCurrentTime in year,
		// month, day, hour, minute, second order; a string of any other shape makes int.Parse or
		// the indexing throw.
		string[] parts = timeString.Split ('_');

		return new DateTime (int.Parse (parts [0]), int.Parse (parts [1]), int.Parse (parts [2]), int.Parse (parts [3]), int.Parse (parts [4]), int.Parse (parts [5]));
	}

	public static void SaveCurrentTime (string key){
		// DateTime.Now is read once, so every field comes from the same moment. The stored value
		// is local time without a zone.
		DateTime now = DateTime.Now;
		string time = now.Year + "_" + now.Month + "_" + now.Day + "_" + now.Hour + "_" + now.Minute + "_" + now.Second;
		PlayerPrefs.SetString (key, time);
	}
		
	/// <summary>
	/// Grants one of the named item, takes 50 currency and shows the success panel with the item's
	/// sprite. It then records the selection and, depending on the item's type, switches the
	/// current platform, hammer or ball.
	/// </summary>
	public void UnlockCharacter(GameObject character){
		unlockCharacterButton.SetActive (false);
		characterUnlockSuccess.SetActive (true);

		characterUnclockSuccesParticle.Stop ();
		characterUnclockSuccesParticle.Play ();

		characterImage.sprite = character.GetComponent<PlayerInfo> ().itemImage.GetComponent<Image> ().sprite;

		IStore.Give (character.name, 1);
		PurchaseAnim.Instance.TakeCurrency (50);
		SoundManager.Instance.PlaySound (SoundManager.Instance.bonusPoint);

		GlobalData.lastUnlockedPlayerInfo = character.GetComponent<PlayerInfo> ();
        Manager.currentBaseIndex = character.GetComponent<PlayerInfo>().index;
        PlayerPrefs.SetInt("keyClockSelect", character.GetComponent<PlayerInfo>().index);

        // A platform change also calls Hammer.ChangeHammer after PinManager.ChangePlatform, while
        // a ball only saves its index.
        if (character.GetComponent<PlayerInfo> ().myType == PType.PLATFORM) {
			PlayerPrefs.SetInt ("CURRENT_PLATFORM", character.GetComponent<PlayerInfo> ().index);
			PinManager.Instance.ChangePlatform ();
			Hammer.Instance.ChangeHammer ();
		} else if (character.GetComponent<PlayerInfo> ().myType == PType.HAMMER) {
			PlayerPrefs.SetInt ("CURRENT_HAMMER", character.GetComponent<PlayerInfo> ().index);
			Hammer.Instance.ChangeHammer ();
		} else if (character.GetComponent<PlayerInfo> ().myType == PType.BALL) {
			PlayerPrefs.SetInt ("CURRENT_BALL", character.GetComponent<PlayerInfo> ().index);
		}

	}
		
	//return true if player haven't try any bonus ever before
	public static bool IsBonusFirstTime(){
		// A missing key reads as 0, so this returns true until ShowCelebration sets the flag to 1.
		if (PlayerPrefs.GetInt ("IsBonusFirstTime") == 0) {
			return true;
		}

		return false;
	}
}
