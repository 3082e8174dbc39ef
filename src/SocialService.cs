/*
 * Connects the game to Google Play Games through Unity's Social API. It unlocks per-mode score
 * achievements as the score rises, posts final scores to a per-mode leaderboard, opens the
 * leaderboard and achievement screens, and shares a screenshot. Start activates PlayGamesPlatform
 * before any Social call, then signs in silently if the stored status allows it. Achievements and
 * scores are only sent while Social.localUser is authenticated. The sign-in status lives in
 * PlayerPrefs under CS_IS_LOGGED_IN.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class SocialService : MonoBehaviour
{

	/// <summary>
	/// Keys are exact scores, and an id unlocks only when the score equals a key. CLASSIC unlocks
	/// at 5, 10, 25, 50, 100, 200 and 500 points; the other tables unlock at 25, 50, 100 and 500.
	/// </summary>
	private Dictionary<int, string> ACHIEVEMENT_IDS_CLASSIC = new Dictionary<int, string>()
	{
        { 5, "ACHIEVEMENT_ID_CLASSIC_5" },
        { 10, "ACHIEVEMENT_ID_CLASSIC_10" },
        { 25, "ACHIEVEMENT_ID_CLASSIC_25" },
        { 50, "ACHIEVEMENT_ID_CLASSIC_50" },
        { 100, "ACHIEVEMENT_ID_CLASSIC_100" },
        { 200, "ACHIEVEMENT_ID_CLASSIC_200" },
        { 500, "ACHIEVEMENT_ID_CLASSIC_500" }
    };

    private Dictionary<int, string> ACHIEVEMENT_IDS_WHACK = new Dictionary<int, string>()
	{
        { 25, "ACHIEVEMENT_ID_WHACK_25" },
        { 50, "ACHIEVEMENT_ID_WHACK_50" },
        { 100, "ACHIEVEMENT_ID_WHACK_100" },
        { 500, "ACHIEVEMENT_ID_WHACK_500" }
    };

    private Dictionary<int, string> ACHIEVEMENT_IDS_BOTTLE = new Dictionary<int, string>()
    {
        { 25, "ACHIEVEMENT_ID_BOTTLE_25" },
        { 50, "ACHIEVEMENT_ID_BOTTLE_50" },
        { 100, "ACHIEVEMENT_ID_BOTTLE_100" },
        { 500, "ACHIEVEMENT_ID_BOTTLE_500" }
    };

    private Dictionary<int, string> ACHIEVEMENT_IDS_BULB = new Dictionary<int, string>()
    {
        { 25, "ACHIEVEMENT_ID_BULB_25" },
        { 50, "ACHIEVEMENT_ID_BULB_50" },
        { 100, "ACHIEVEMENT_ID_BULB_100" },
        { 500, "ACHIEVEMENT_ID_BULB_500" }
    };

    private Dictionary<int, string> ACHIEVEMENT_IDS_TIME = new Dictionary<int, string>()
    {
        { 25, "ACHIEVEMENT_ID_TIME_25" },
        { 50, "ACHIEVEMENT_ID_TIME_50" },
        { 100, "ACHIEVEMENT_ID_TIME_100" },
        { 500, "ACHIEVEMENT_ID_TIME_500" }
    };

    private Dictionary<int, string> ACHIEVEMENT_IDS_VANISH = new Dictionary<int, string>()
    {
        { 25, "ACHIEVEMENT_ID_VANISH_25" },
        { 50, "ACHIEVEMENT_ID_VANISH_50" },
        { 100, "ACHIEVEMENT_ID_VANISH_100" },
        { 500, "ACHIEVEMENT_ID_VANISH_500" }
    };

    private Dictionary<int, string> ACHIEVEMENT_IDS_COLOR = new Dictionary<int, string>()
    {
        { 25, "ACHIEVEMENT_ID_COLOR_25" },
        { 50, "ACHIEVEMENT_ID_COLOR_50" },
        { 100, "ACHIEVEMENT_ID_COLOR_100" },
        { 500, "ACHIEVEMENT_ID_COLOR_500" }
    };

    private Dictionary<int, string> ACHIEVEMENT_IDS_SHUFFLE = new Dictionary<int, string>()
    {
        { 25, "ACHIEVEMENT_ID_SHUFFLE_25" },
        { 50, "ACHIEVEMENT_ID_SHUFFLE_50" },
        { 100, "ACHIEVEMENT_ID_SHUFFLE_100" },
        { 500, "ACHIEVEMENT_ID_SHUFFLE_500" }        
    };

    /// <summary>
    /// Stored as 0 for signed in and 1 for signed out, so a missing key reads as signed in.
    /// </summary>
    private const string IS_LOGGED_IN = "CS_IS_LOGGED_IN";

	public static SocialService Instance;

	void Awake()
	{
        Init();
    }

	void Start()
	{
		// Activate makes PlayGamesPlatform the active Social provider, which has to happen before
		// CheckLogin touches Social.localUser.
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();
		CheckLogin();
	}

	void Init()
	{
		if (Instance == null) {
            Instance = this;
        }
	}

	void OnEnable()
	{
        Manager.scoreIncreased += ScoreIncreased;
    }

	void OnDisable()
    {
        Manager.scoreIncreased -= ScoreIncreased;
    }


    /// <summary>
    /// Picks the table for the current final mode and looks up ScoreManager.score in it. MIX uses
    /// the WHACK table, and tutorial play or a mode without a branch unlocks nothing.
    /// </summary>
    void ScoreIncreased()
    {


        if (GameModeManager.GetFinalMode() == FinalGameMode.CLASSIC) {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_CLASSIC.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_CLASSIC[ScoreManager.score]);
            }
        }

        else if (GameModeManager.GetFinalMode() == FinalGameMode.MIX) {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_WHACK.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_WHACK[ScoreManager.score]);
            }
        }

        else if (GameModeManager.GetFinalMode() == FinalGameMode.BOTTLE) {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_BOTTLE.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_BOTTLE[ScoreManager.score]);
            }
        }

        else if (GameModeManager.GetFinalMode() == FinalGameMode.BULB) {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_BULB.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_BULB[ScoreManager.score]);
            }
        }

        else if (GameModeManager.GetFinalMode() == FinalGameMode.COLOR) {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_COLOR.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_COLOR[ScoreManager.score]);
            }
        }

        else if (GameModeManager.GetFinalMode() == FinalGameMode.TIME) {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_TIME.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_TIME[ScoreManager.score]);
            }
        }
        else if (GameModeManager.GetFinalMode() == FinalGameMode.VANISH) {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_VANISH.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_VANISH[ScoreManager.score]);
            }
        }

        else if (GameModeManager.GetFinalMode() == FinalGameMode.SHUFFLE)
        {

            if (!GlobalData.isInTutorial && ACHIEVEMENT_IDS_SHUFFLE.ContainsKey(ScoreManager.score))
            {
                UnlockAchievement(ACHIEVEMENT_IDS_SHUFFLE[ScoreManager.score]);
            }
        }

    }

	void OnHideUnity(bool isGameShown)
	{
    }

	public static void ShareOnFacebook(Action<bool> success)
	{

    }

	public static void ShareScoreOnFB(Action<bool> success)
    {
      }

	public static void InviteOnFacebook(Action<bool> success)
	{

	}

	/// <summary>
	/// A fresh install has no stored status, so it tries a sign-in. After a failed sign-in or
	/// LogOut it stays silent until Login succeeds from a leaderboard or achievement request.
	/// </summary>
	void CheckLogin()
    {
        if (IsAlreadyLoggedIn()) {
            Login(delegate (bool success) {
            });
        }
    }

	/// <summary>
	/// Authenticates only when not yet signed in, stores the outcome and reports it through
	/// success. An already signed-in user gets true at once, with no stored change. success must be
	/// non-null, since it is invoked without a check.
	/// </summary>
	public static void Login(Action<bool> success)
	{
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate(delegate (bool done) {
                if (done) {
                    SetLoginStatus(true);
                    success.Invoke(true);
                }
                else {
                    SetLoginStatus(false);
                    success.Invoke(false);
                }
            });
        }
        else {
            success.Invoke(true);
        }
    }

	public static void UnlockAchievement(string id)
	{
      if (Social.localUser.authenticated) {
            // Progress 100 marks the achievement fully unlocked; when not signed in, nothing is
            // sent or kept for later.
            Social.ReportProgress(id, 100, delegate (bool success) {

            });
        }
    }

	public static void SetScore(int score)
    {
        // Scores of 0 or less are not posted. The board follows the final mode, with MIX going to
        // the WHACK board; a mode without a branch posts nothing.
        if (Social.localUser.authenticated && score > 0) {
            if (GameModeManager.GetFinalMode() == FinalGameMode.CLASSIC) {
                Social.ReportScore(score, "LEADERBOARD_ID_CLASSIC", delegate (bool success) {

                });
            }
            else if (GameModeManager.GetFinalMode() == FinalGameMode.MIX) {
                Social.ReportScore(score, "LEADERBOARD_ID_WHACK", delegate (bool success) {

                });
            }
            else if (GameModeManager.GetFinalMode() == FinalGameMode.TIME) {
                Social.ReportScore(score, "LEADERBOARD_ID_TIME", delegate (bool success) {

                });
            }
            else if (GameModeManager.GetFinalMode() == FinalGameMode.VANISH) {
                Social.ReportScore(score, "LEADERBOARD_ID_VANISH", delegate (bool success) {

                });
            }
            else if (GameModeManager.GetFinalMode() == FinalGameMode.COLOR) {
                Social.ReportScore(score, "LEADERBOARD_ID_COLOR", delegate (bool success) {

                });
            }
            else if (GameModeManager.GetFinalMode() == FinalGameMode.BOTTLE) {
                Social.ReportScore(score, "LEADERBOARD_ID_BOTTLE", delegate (bool success) {

                });
            }
            else if (GameModeManager.GetFinalMode() == FinalGameMode.BULB) {
                Social.ReportScore(score, "LEADERBOARD_ID_BULB", delegate (bool success) {

                });
            }
            else if (GameModeManager.GetFinalMode() == FinalGameMode.SHUFFLE)
            {
                Social.ReportScore(score, "LEADERBOARD_ID_SHUFFLE", delegate (bool success) {

                });
            }
        }
    }

	public static void ShowLeaderBoard()
	{

        // When not signed in, a sign-in is tried first; if it fails, a localized network-error
        // pop-up is shown instead of the board.
        if (Social.localUser.authenticated) {

            Social.ShowLeaderboardUI();
        }

        else {
            Login(delegate (bool success) {
                if (success) {
                  

                    Social.ShowLeaderboardUI();
                }
                else {
                    Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
                }
            });
        }

  }

	public static void ShowAchievement()
	{
		
		if (Social.localUser.authenticated) {

            Social.ShowAchievementsUI();

        }

        else {
            // Same on-demand sign-in and error pop-up as ShowLeaderBoard, but it opens the
            // achievements screen.
            Login(delegate (bool success) {
                if (success) {

                   Social.ShowAchievementsUI();
                }
                else {
                    Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
                }
            });
        }

	}

	public static void LogOut()
	{
        // The stored status is set to signed out first, so CheckLogin does not sign in again on
        // the next start.
        SetLoginStatus(false);
        // Sign-out goes to the PlayGamesPlatform instance directly, not through Social.
        PlayGamesPlatform.Instance.SignOut();
    }

	static bool IsAlreadyLoggedIn()
	{
        return PlayerPrefs.GetInt(IS_LOGGED_IN) == 0 ? true : false;
    }

	static void SetLoginStatus(bool loggedIn)
	{
        PlayerPrefs.SetInt(IS_LOGGED_IN, (loggedIn) ? 0 : 1);
    }

	static bool IsAchievementAlreadyUnlocked(string id)
	{
        // Reads a PlayerPrefs key named by the achievement id; 1 means unlocked, and a missing key
        // reads as 0.
        return PlayerPrefs.GetInt(id) == 1 ? true : false;
    }

    public void Share(string title, string message)
    {
        StartCoroutine(Sharing(title, message));
    }

	IEnumerator Sharing(string title, string message)
	{
		// ReadPixels copies from the current render target, so waiting for the end of the frame
		// captures the fully rendered screen.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;

		// A full-screen RGB24 texture without mipmaps is made on each call. Apply uploads the read
		// pixels before the texture goes to ShareImage, and the texture is not destroyed here.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		Services.API.ShareAPI.ShareImage(title, message, tex); 
	}
}
