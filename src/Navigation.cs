/*
 * Drives scene changes behind a full-screen loading panel whose alpha Update moves every frame
 * toward opaque or clear, as fadeDir directs. LoadLevel sets fadeDir to +1 through BeginFade,
 * waits fadeSpeed seconds, loads the scene and clears isPressed. The sceneLoaded handler then
 * waits to the end of the frame and sets fadeDir back to -1, so the new scene fades in. Update
 * also sends the Escape key to the first open overlay in a fixed order, falling through to Back.
 * The static Instance holds the first component to wake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using com.ralvetro.services;

public class Navigation : MonoBehaviour
{
   
    //These come from the Loading scene so as to hide the non-loaded scene
	public Image loadingPanel;
	//Speed at which we fade in and out
	public float fadeSpeed = 0.8f;
    /// <summary>
    /// Holds the first Navigation to wake; Back and the other scripts reach loads through this
    /// reference.
    /// </summary>
    public static Navigation Instance;
    /// <summary>
    /// Set when a load starts and cleared only after SceneManager.LoadScene runs in Load, so
    /// requests made during the fade are dropped.
    /// </summary>
    private bool isPressed;
    private float lastTime = 0.0f;

	/// <summary>
	/// Starts at 1 with fadeDir at -1, so the panel begins opaque and fades out over the first
	/// frames.
	/// </summary>
	private float alpha = 1;
	/// <summary>
	/// +1 fades toward opaque and -1 toward clear; Update applies it each frame, and BeginFade and
	/// FadeInOut change it.
	/// </summary>
	private int fadeDir = -1;


    public enum LEVEL
    {
        GAMEPLAY,
        PURCHASE,
        STAT,
        LANGUAGE,
        MORE,
    }
  void Awake()
    {
        // A second Navigation leaves Instance pointing at the first one.
        if (Instance == null)
        {
            Init();
        }
    }

	void OnEnable(){
		// The subscription is paired with OnDisable, so a disabled component stops reacting to
		// scene loads.
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void  OnDisable(){
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

    /***************************************
     * Function: Instantiate all variables
     * ***********************************/
    void Init()
    {
        Instance = this;
    }

    /***************************************
    * Function: Load next level
    * ***********************************/
    public void LoadLevel(string levelName)
    {
        // StopCountingSeconds runs even when the isPressed check below then drops the request.
        if(levelName == "GamePlay" && Stat.Instance)
        {
            Stat.Instance.StopCountingSeconds();
        }
        //if the user is not clicked then click and go
        if (!isPressed)
        {
            isPressed = true;
            // Only this overload clears isInGamePlay; the LEVEL overload leaves it as it is.
            GlobalData.isInGamePlay = false;
            StartCoroutine(Load(levelName));
        }
    }

    public void LoadLevel(LEVEL levelNo)
    {
        // The same isPressed guard as the string overload keeps repeated calls from overlapping.
        if (!isPressed)
        {
            isPressed = true;
            StartCoroutine(Load((int)levelNo));
        }
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

   void Update()
   {
		// Example: with fadeSpeed 0.8 and a 60 fps frame (deltaTime about 0.0167), alpha moves
		// about 0.021 per frame, so a full fade takes about 0.8 seconds, the same time Load waits.
		alpha += fadeDir * (Time.deltaTime / fadeSpeed);
		alpha = Mathf.Clamp01(alpha);

        //Set the color of our panel based on alpha
		if (alpha == 0) {
			// Clamp01 makes alpha land exactly on 0 when a fade-out ends, so the panel is switched
			// off only then and stays visible at any alpha above zero.
			loadingPanel.gameObject.SetActive (false);
        }
        else 
        {
			loadingPanel.gameObject.SetActive (true);
        }
       // Only the alpha channel changes; the panel keeps its colour.
       loadingPanel.color = new Color (loadingPanel.color.r,loadingPanel.color.g,loadingPanel.color.b,alpha);

        /* Backpress handle */
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            //if cross promotion ad is showing
            if (CrossPromotion.IsShowingInterstitialAd())
            {
                // Each Escape press acts on the first match in this chain only, so one press
                // closes one layer: ad, update notice, push notice, popup, then pause, then
                // settings, and Back only when none apply.
                CrossPromotion.CloseInterstitialAd();
            }
            else if (CrossPromotion.IsShowingMoreGames())
            {
                CrossPromotion.CloseMoreGames();
            }
            else if (NewUpdate.Instance && NewUpdate.isNotificationPopUpOpen)
            {
                NewUpdate.Instance.HideNotification();
            }
            else if (PushNotificationService.PushNotification.Instance && PushNotificationService.PushNotification.isNotificationPopUpOpen)
            {
                PushNotificationService.PushNotification.Instance.HideNotification();
            }
                    //if popup is open
            else if (Notification.Notify.canvas.activeSelf)
            {
                Notification.Notify.ClosePopUp();
            }
            //if the game is being played
            else if(GlobalData.isInGamePlay && !GlobalData.isInTutorial)
            {
                Manager.Instance.DoPause();
            }
            //if Settings are open
            else if (ListButton.Instance && ListButton.Instance.val)
            {
                // On the GamePlay scene outside the tutorial, Escape just closes settings;
                // elsewhere it leaves the scene through Back.
                if (SceneManager.GetActiveScene().name == "GamePlay" && !GlobalData.isInTutorial)
                {
                    ListButton.Instance.ValueChange();
                }
                else
                {
                    Back();
                }
            }
            else
            {
                Back();
            }

        }
    }

    /****************************************
     * Function : Back Handler
     **************************************/
    public void Back()
    {
        //this is to tackle the scenario when running new game from gameplay screen
        if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            // On GamePlay outside the tutorial, with no run active and wasInGameplay unset, Back
            // asks to quit through the EXIT popup, whose Submit calls Application.Quit.
            if (!GlobalData.isInTutorial && !Manager.wasInGameplay && !GlobalData.isInGamePlay)
            {
                Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.exit)), Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.quit_game)), Notification.TYPE.EXIT);
            }
            else if (!GlobalData.isInTutorial && Manager.wasInGameplay)
            {
                // When Manager.wasInGameplay is set, GamePlay is reloaded instead of asking to
                // quit.
                Navigation.Instance.LoadLevel("GamePlay");
            }
            else
            {
                // The remaining cases (the tutorial, or a run active without wasInGameplay) clear
                // the play flags, store 3 under FirstTimeTutorial and reload GamePlay.
                GlobalData.isInTutorial = false;
                GlobalData.isInGamePlay = false;
                Manager.gameStarted = false;
                PlayerPrefs.SetInt("FirstTimeTutorial", 3);
                Navigation.Instance.LoadLevel("GamePlay");
            }
        }
        else
        {
            // Every other scene goes back to GamePlay.
            Navigation.Instance.LoadLevel("GamePlay");
        }
    }

    private void OnApplicationPause()
    {
        // Pausing the application during a run, but not in the tutorial, opens the game's own
        // pause.
        if (GlobalData.isInGamePlay && !GlobalData.isInTutorial)
        {
            Manager.Instance.DoPause();
        }
    }

    public IEnumerator FadeIn()
	{
		// BeginFade returns fadeSpeed, so the coroutine lasts as long as one full fade.
		yield return new WaitForSeconds(BeginFade (1));
	}

	public IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(BeginFade (-1));
	}

    public IEnumerator FadeInOut(float delay = 0.8f)
    {
        float savedFadeSpeed = fadeSpeed;
        // The panel fades toward opaque for delay seconds and then back; with the default 0.8
        // equal to fadeSpeed, it just reaches full opacity before turning.
        fadeDir = +1;
        yield return new WaitForSeconds(delay);
        fadeDir = -1;
        yield return new WaitForSeconds(delay);
        fadeSpeed = savedFadeSpeed;
    }

    public void FadeIO(float delay = 0.8f)
    {
        StartCoroutine(FadeInOut(delay));
    }
	/****************************************
	 * Function : Load level after fade out
	 * *************************************/
	IEnumerator Load(string levelName){
		BeginFade (+1);
		// Waiting fadeSpeed seconds lets a panel that started clear become fully opaque before the
		// scene switches.
		yield return new WaitForSeconds (fadeSpeed);
		SceneManager.LoadScene(levelName);
        // Clearing the flag after LoadScene lets the next LoadLevel call through.
        isPressed = false;

	}
	
    IEnumerator Load(int levelNo)
    {
        BeginFade(+1);
        yield return new WaitForSeconds(fadeSpeed);
        // The LEVEL value is cast to a build index, so GAMEPLAY loads index 0 and MORE loads index
        // 4.
        SceneManager.LoadScene(levelNo);
        isPressed = false;
    }
	
	/**************************************
	 * Function:	Trigger Fading
	 * ************************************/
	public float BeginFade (int direction)
	{
		fadeDir = direction;
		return fadeSpeed;
	}
	
	/**************************************
	 * Function:	StartFading
	 * Description:	Fades the loading panel
	 * 				out after the frame ends
	 * ************************************/
	IEnumerator StartFading(){
		// The fade-out starts only after the loaded scene's first frame has finished, so it is
		// drawn under the opaque panel first.
		yield return new WaitForEndOfFrame ();
		BeginFade (-1);
	}

	/*************************************
	 * Function:	OnSceneLoaded
	 * ************************************/
	void  OnSceneLoaded (Scene scene, LoadSceneMode mode) {
		// Every scene load, RestartScene's reload included, fades the panel back out.
		StartCoroutine (StartFading ());
	}
}
