/*
 * Shows one modal popup and a loading indicator on a shared canvas reached through the static
 * Notify. OpenPopUp chooses which of four buttons and which header image are visible for a TYPE,
 * labels the buttons through Localize, records the type in CURRENT_ACTION and scales the popup in.
 * Submit, for the confirm button, and ClosePopUp then read CURRENT_ACTION to choose what happens
 * after the close animation: granting a quest reward, reviving the player, opening the store page
 * or quitting. The isClicked and isOpened flags keep taps made during the animations from running
 * an action twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.ralvetro.services.Analytics;

public class Notification : MonoBehaviour {

    public static Notification Notify;
    public GameObject canvas;
    /// <summary>
    /// Keeps the type of the last popup opened until the next OpenPopUp; both close paths and
    /// Submit read it.
    /// </summary>
    public TYPE CURRENT_ACTION;
    public Image NotificationPanel;
    public Text UIPopUpTitle, UIPopUpDescription;
    public GameObject UIParentPopUp, UIRateImage, UIRevivalImage, UICoinRevivalImage, UISuccessImage, UIQuestImage, UIErrorImage, UIPAUSEImage, UIFacebook, UIWowImage, UIExitImage, UITimeUp;
    /// <summary>
    /// The cases use entries 0 and 1 as a pair (yes/no, resume/no), entry 2 as a single confirm,
    /// and entry 3 only for SCORE_SHARE, so the array needs at least four entries and buttonTexts
    /// at least three.
    /// </summary>
    public GameObject[] buttons;
    public Text[] buttonTexts;
    [HideInInspector]
    public bool questPending = false;
    public GameObject UIParentProgressBar, UIProgressBarLoading;
    public Text UIProgressBarLoadingText;
    public Image UIProgressBarPanel;
    /// <summary>
    /// The guard shared by Submit and ClosePopUp; it is cleared inside each close callback, once
    /// the animation has ended.
    /// </summary>
    bool isClicked;
    /// <summary>
    /// True from OpenPopUp until ClosingPopUp finishes, or until the paused path of ClosePopUp
    /// hides the canvas.
    /// </summary>
    public bool isOpened;
    public enum TYPE
    {
        ERROR,
        SUCCESS,
        RATE,
        REVIVAL,
        ERROR_REVIVAL,
        PAUSE,
        FACEBOOK,
        COIN_REVIVAL,
        GIFT_SEND,
        SCORE_SHARE,
        EXIT,
        QUEST_COMPLETE,
        TIME_UP
    }

    void Awake()
    {
        if (Notify == null)
        {
            // Only the first Notification to wake becomes Notify; the Escape handling and other
            // scripts open and close popups through it.
            Notify = this;
        }
    }

    public void Start()
    {
        //make all parts of popup zero scale
        canvas.SetActive(false);
        // The popup starts at zero scale, so ShowingPopUp grows it from nothing; z stays 1.
        UIParentPopUp.transform.localScale = new Vector3(0f, 0f, 1f);
    }

    #region progressbar
    public void ShowProgressBar(System.Action<bool> isShowing)
    {
        // The caller's callback gets true after both zoom steps of the indicator have finished,
        // without waiting for the text fade.
        StartCoroutine(ShowingProgressBar((isShown) =>
        {
            isShowing(isShown);
        }));

        
    }
    public void HideProgressBar()
    {
        StartCoroutine(HidingProgressBar());
    }
    #endregion

    #region popup
    public void OpenPopUp(string title, string description, TYPE T)
    {
        // Set first, so ClosingPopUp plays its first zoom step and the Escape handler's ClosePopUp
        // takes the animated path.
        isOpened = true;
        //basic settings
        canvas.SetActive(true);
        UIPopUpTitle.text = title;
        UIPopUpDescription.text = description;
        // The description and the quest and time-up images are reset on every call, so nothing
        // left from an earlier type shows; each case then sets the rest.
        UIPopUpDescription.gameObject.SetActive(true);
        UIQuestImage.SetActive(false);
        UITimeUp.SetActive(false);
        // Every listed case except PAUSE animates in through ShowingPopUp; PAUSE uses
        // ShowingPopUP, which shows the popup at full scale at once.
        switch (T){
		case TYPE.SUCCESS:
			buttons [0].SetActive (false);
			buttons [1].SetActive (false);
			buttons [2].SetActive (true);
			buttons[3].SetActive(false);
			buttonTexts [2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
			CURRENT_ACTION = TYPE.SUCCESS;

			UIExitImage.SetActive (false);
			UIWowImage.SetActive (false);
			UISuccessImage.SetActive (true);
			UIRevivalImage.SetActive (false);
            UICoinRevivalImage.SetActive(false);
			UIErrorImage.SetActive (false);
			UIPAUSEImage.SetActive (false);
			UIRateImage.SetActive (false);
			UIFacebook.SetActive (false);
			StartCoroutine (ShowingPopUp ());
			break;	
            
            case TYPE.QUEST_COMPLETE:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.QUEST_COMPLETE;

                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
			    UIQuestImage.SetActive(true);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIFacebook.SetActive(false);
                // The quest popup hides its description, leaving the title, the quest image and
                // one OK button.
                UIPopUpDescription.gameObject.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            
            case TYPE.TIME_UP:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                // All four buttons are hidden, so this popup has no Submit; it closes through
                // Escape, which calls ClosePopUp while the canvas is active.
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.TIME_UP;

                UITimeUp.SetActive(true);
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
			    UIQuestImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIPopUpDescription.gameObject.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.ERROR:
			buttons [0].SetActive (false);
			buttons [1].SetActive (false);
			buttons [2].SetActive (true);
			buttons[3].SetActive(false);
			buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
			CURRENT_ACTION = TYPE.ERROR;

			UIExitImage.SetActive (false);
			UIWowImage.SetActive (false);
			UISuccessImage.SetActive (false);
			UIRevivalImage.SetActive (false);
            UICoinRevivalImage.SetActive(false);
			UIErrorImage.SetActive (true);
			UIRateImage.SetActive (false);
			UIPAUSEImage.SetActive (false);
			UIFacebook.SetActive (false);
			StartCoroutine (ShowingPopUp ());
			break;		
		case TYPE.ERROR_REVIVAL:
			buttons [0].SetActive (false);
			buttons [1].SetActive (false);
			buttons [2].SetActive (true);
			buttons[3].SetActive(false);
			buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
			CURRENT_ACTION = TYPE.ERROR_REVIVAL;

			UIExitImage.SetActive (false);
			UIWowImage.SetActive (false);
			UISuccessImage.SetActive (false);
			UIRevivalImage.SetActive (false);
            UICoinRevivalImage.SetActive(false);
			UIErrorImage.SetActive (true);
			UIRateImage.SetActive (false);
			UIPAUSEImage.SetActive (false);
			UIFacebook.SetActive (false);
			StartCoroutine (ShowingPopUp ());
			break;
		case TYPE.REVIVAL:
			// Buttons 0 and 1 are shown as a pair, labelled resume and no for both revival types.
			buttons [0].SetActive (true);
			buttons [1].SetActive (true);
			buttons[2].SetActive(false);
			buttons[3].SetActive(false);
			buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
			buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
			CURRENT_ACTION = TYPE.REVIVAL;

			UIExitImage.SetActive (false);
			UIWowImage.SetActive (false);
			UISuccessImage.SetActive (false);
			UIRevivalImage.SetActive (true);
            UICoinRevivalImage.SetActive(false);
			UIErrorImage.SetActive (false);
			UIRateImage.SetActive (false);
			UIPAUSEImage.SetActive (false);
			UIFacebook.SetActive (false);
			StartCoroutine (ShowingPopUp ());
			break;		
        case TYPE.COIN_REVIVAL:
            buttons[0].SetActive(true);
            buttons[1].SetActive(true);
            buttons[2].SetActive(false);
            buttons[3].SetActive(false);
            buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
            buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
            CURRENT_ACTION = TYPE.COIN_REVIVAL;

            UIExitImage.SetActive(false);
            UIWowImage.SetActive(false);
            UISuccessImage.SetActive(false);
            UIRevivalImage.SetActive(false);
            UICoinRevivalImage.SetActive(true);
            UIErrorImage.SetActive(false);
            UIRateImage.SetActive(false);
            UIPAUSEImage.SetActive(false);
            UIFacebook.SetActive(false);
            StartCoroutine(ShowingPopUp());
            break;
        case TYPE.RATE:
			buttons [0].SetActive (true);
			buttons [1].SetActive (true);
			buttons[2].SetActive(false);
			buttons[3].SetActive(false);
			buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
			buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.later));
			CURRENT_ACTION = TYPE.RATE;

			UIExitImage.SetActive (false);
			UISuccessImage.SetActive (false);
			UIRevivalImage.SetActive (false);
			UIWowImage.SetActive (false);
            UICoinRevivalImage.SetActive(false);
			UIErrorImage.SetActive (false);
			UIRateImage.SetActive (true);
			UIPAUSEImage.SetActive (false);
			UIFacebook.SetActive (false);
			StartCoroutine (ShowingPopUp ());
			break;
        case TYPE.EXIT:
                buttons[0].SetActive (true);
                buttons[1].SetActive (true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.EXIT;

                UIExitImage.SetActive (true);
                UISuccessImage.SetActive (false);
                UIRevivalImage.SetActive (false);
			    UIWowImage.SetActive (false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive (false);
                UIRateImage.SetActive (false);
                UIPAUSEImage.SetActive (false);
                UIFacebook.SetActive (false);
                StartCoroutine (ShowingPopUp ());
                break;			
		case TYPE.PAUSE:
			buttons [0].SetActive (false);
			buttons [1].SetActive (false);
			buttons [2].SetActive (true);
			buttons[3].SetActive(false);
			buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
			CURRENT_ACTION = TYPE.PAUSE;

			UIExitImage.SetActive (false);
			UISuccessImage.SetActive (false);
			UIRevivalImage.SetActive (false);
			UIWowImage.SetActive (false);
            UICoinRevivalImage.SetActive(false);
			UIErrorImage.SetActive (false);
			UIRateImage.SetActive (false);
			UIPAUSEImage.SetActive (true);
			UIFacebook.SetActive (false);
			// The pause image is reset to full scale each time the pause popup opens.
			UIPAUSEImage.transform.localScale = PV.VECTOR_1;
			ShowingPopUP ();	
			break;
		case TYPE.FACEBOOK:
			buttons [0].SetActive (false);
			buttons [1].SetActive (false);
			buttons [2].SetActive (true);
			buttons[3].SetActive(false);
			buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
			CURRENT_ACTION = TYPE.FACEBOOK;

			UIExitImage.SetActive (false);
			UIWowImage.SetActive (false);
			UISuccessImage.SetActive (false);
			UIRevivalImage.SetActive (false);
            UICoinRevivalImage.SetActive(false);
			UIErrorImage.SetActive (false);
			UIRateImage.SetActive (false);
			UIPAUSEImage.SetActive (false);
			UIFacebook.SetActive (true);
			StartCoroutine (ShowingPopUp ());
			break;
			
		case TYPE.SCORE_SHARE:
			buttons [0].SetActive (false);
			buttons [1].SetActive (true);
			buttons[2].SetActive(false);
			// Buttons 1 and 3 are shown here, not 0, although button 0's label is still set.
			buttons[3].SetActive(true);
			buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
			buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
			CURRENT_ACTION = TYPE.SCORE_SHARE;
			 
			UIExitImage.SetActive (false);
			UISuccessImage.SetActive (false);
			UIRevivalImage.SetActive (false);
            UICoinRevivalImage.SetActive(false);
			UIWowImage.SetActive (true);
			UIErrorImage.SetActive (false);
			UIRateImage.SetActive (false);
			UIPAUSEImage.SetActive (false);
			UIFacebook.SetActive (false);
			UIPopUpDescription.gameObject.SetActive (false);
            // Paired with the "Wow_Taken" report in Submit, so offers and acceptances are counted
            // separately.
            AnalyticsService.Report("Wow_Offered");
            StartCoroutine (ShowingPopUp ());
			break;	
		}	
    }
	
	public void ClosePopUp(){		
		//Needed to resume back to previous game state
		if (Time.timeScale == 0) {
			// With time stopped, the popup is hidden at once after resuming, with no animation, no
			// isClicked check and none of the follow-ups on the other path.
			Manager.Instance.DoResume ();
			isOpened = false;
			canvas.SetActive (false);
        } else if(isOpened && !isClicked)
        {
			// isClicked keeps a second tap from closing it again while it closes, as in Submit.
			isClicked = true;
			// isClicked is cleared inside the callback, once ClosingPopUp has finished and reset
			// isOpened and the canvas.
			StartCoroutine(ClosingPopUp((isClosed)=>{
				isClicked = false;
				//funcationlity when quest rewarded
				if(CURRENT_ACTION == TYPE.QUEST_COMPLETE){
					// Closing a quest popup this way also grants the reward; Submit uses the other
					// overload, so each path grants it once.
					QuestService.GiveQuestReward();
				}
				if (CURRENT_ACTION == TYPE.REVIVAL || CURRENT_ACTION == TYPE.ERROR_REVIVAL || CURRENT_ACTION == TYPE.COIN_REVIVAL) {
					// Declining a revival reloads GamePlay; isPeriodicRevival is set when a video
					// is available or the "vc" balance is at least 25, the price COIN_REVIVAL
					// takes in Submit. Example: a balance of 30 sets it; 20 with no video does
					// not.
					if(AdScheme.Instance.IsVideoAvailable() || IStore.GetBalance("vc")>=25){
						Manager.isPeriodicRevival = true;
					}
					Navigation.Instance.LoadLevel("GamePlay");
				}			
			}));
		}
	}

    /// <summary>
    /// Runs no CURRENT_ACTION follow-up and leaves isClicked alone; the caller's callback does
    /// both.
    /// </summary>
    public void ClosePopUp(System.Action<bool> done)
    {
        StartCoroutine(ClosingPopUp((isClosed)=>{
			done(isClosed);
		}));
    }
    #endregion

    #region submit
    public void Submit()
    {
        // A tap while an earlier Submit is still closing is ignored until that case's callback
        // clears isClicked.
        if (!isClicked)
        {
            isClicked = true;

            switch (CURRENT_ACTION)
            {
                case TYPE.SUCCESS:
                    ClosePopUp((isClosed)=>{
						isClicked = false;
					});
					break;
				case TYPE.QUEST_COMPLETE:
					ClosePopUp((isClosed)=>{
						isClicked = false;
						questPending = true;
						// questPending is set before the reward is given.
						QuestService.GiveQuestReward();
					});
					break;
				case TYPE.ERROR:
					ClosePopUp((isClosed)=>{
						isClicked = false;
					});
					break;
                case TYPE.ERROR_REVIVAL:
                    ClosePopUp((isClosed)=>{
						isClicked = false;
					});
					break;
                case TYPE.RATE:
					ClosePopUp((isClosed)=>{
						AnalyticsService.Report("Rated");
						PlayerPrefs.SetInt("reviewKey", 1);
						// After the close, the review flag is stored and the store page opened;
						// ClosingPopUp has already cleared RateApp.isNeedToShow.
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ralvetro.hammer");
						isClicked = false;
                        RateApp.isNeedToShow = false;
					});	    			
                    break;
                case TYPE.EXIT:
					ClosePopUp((isClosed)=>{});
					// Quit is called at once, without waiting for the close animation.
					Application.Quit ();
					break;
				case TYPE.REVIVAL:
					ClosePopUp((isClosed)=>{
						AnalyticsService.Report("Expert_Revival_Took_By_Video");
						// REVIVAL sets isToShowRevivalOffer to true before reviving; COIN_REVIVAL
						// below sets it to false.
						Manager.isToShowRevivalOffer = true;
						Manager.OnPlayerReviveEvent();
						isClicked = false;
					});
					break;
                case TYPE.COIN_REVIVAL:
                    ClosePopUp((isClosed) => {
                        // Takes 25 of the currency, the amount ClosePopUp checks against the "vc"
                        // balance.
                        PurchaseAnim.Instance.TakeCurrency(25);
                        Manager.isToShowRevivalOffer = false;
                        Manager.OnPlayerReviveEvent();
                        isClicked = false;
                    });
                    break;
                case TYPE.PAUSE:
					// The game resumes before the close animation starts; every other case acts
					// only after it.
					Manager.Instance.DoResume ();
					ClosePopUp((isClosed)=>{
						GlobalData.isInPause = false;
						isClicked = false;
					});
					break;
                case TYPE.FACEBOOK:
					ClosePopUp((isClosed)=>{
						isClicked = false;
					});
					break;
                case TYPE.SCORE_SHARE:
					ClosePopUp((isClosed)=>{
						isClicked = false;
						AnalyticsService.Report("Wow_Taken");
					});
					break;
            }
        }
    }
    #endregion
	void ShowingPopUP(){
		// Canvas Alpha Cannot pass through the transformation Hierarchy
		// Mean should be placed in the same object in order to control it
		canvas.SetActive (true);
		// The panel colour is set here because canvas alpha does not pass down the hierarchy, as
		// noted above.
		NotificationPanel.color = NotificationPanel.color.Alpha (200f);
		UIParentPopUp.transform.localScale = PV.VECTOR_1;
	}
	
	/// <summary>
	/// Turns the canvas and indicator on, runs two zoom steps, each started and then waited on,
	/// starts the text fade, and reports true.
	/// </summary>
	IEnumerator ShowingProgressBar(System.Action<bool> isShown){
		canvas.SetActive (true);
		UIParentProgressBar.SetActive (true);
		StartCoroutine(Action2.ZoomTo (UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));
		yield return PV.WAIT_FOR_P2;
		StartCoroutine(Action2.ZoomTo (UIProgressBarLoading, PV.VECTOR_1, 0.2f));
		yield return PV.WAIT_FOR_P2;
		StartCoroutine(Action2.FadeTo(UIProgressBarLoadingText, 1.2f, 0.2f));
		isShown(true);
	}
	
	/// <summary>
	/// Plays the zooms in reverse and hides the indicator, but leaves the canvas active.
	/// </summary>
	IEnumerator HidingProgressBar(){
		StartCoroutine(Action2.ZoomTo (UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));
		yield return PV.WAIT_FOR_P2;
		StartCoroutine(Action2.ZoomTo (UIProgressBarLoading, PV.VECTOR_0, 0.2f));
		StartCoroutine(Action2.FadeTo(UIProgressBarLoadingText, -0.1f, 0.2f));
		yield return PV.WAIT_FOR_P2;
		UIParentProgressBar.SetActive (false);
	}
	
    IEnumerator ShowingPopUp(){
		// The second zoom is started after the wait and not waited on, so OpenPopUp returns before
		// the popup settles.
		StartCoroutine(Action2.ZoomTo (UIParentPopUp, PV.VECTOR_1_P3, 0.2f));
		yield return PV.WAIT_FOR_P2;
		StartCoroutine(Action2.ZoomTo (UIParentPopUp, PV.VECTOR_1, 0.2f));
	}
	
	IEnumerator ClosingPopUp(System.Action<bool> isClosed){
        // Every close, on either path through this coroutine, clears RateApp.isNeedToShow.
        RateApp.isNeedToShow = false;

        // The first zoom step runs only for an open popup; the shrink to zero always runs.
        if (isOpened){
			StartCoroutine(Action2.ZoomTo (UIParentPopUp, PV.VECTOR_1_P3, 0.2f));
		}
		
		yield return PV.WAIT_FOR_P2;
		StartCoroutine(Action2.ZoomTo (UIParentPopUp, PV.VECTOR_0, 0.2f));
		
		//Popup Closed Notify to rest of the Functions
		yield return PV.WAIT_FOR_P2;
		// isOpened and the canvas are reset before the callback runs, so a follow-up OpenPopUp
		// from the callback is not undone.
		isOpened = false;
		canvas.SetActive(false);
		isClosed(true);		
        yield return null;
	}
}
