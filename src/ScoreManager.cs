/*
 * Keeps the running score in the static field score and shows it and the vc balance on two UI
 * labels. While the component is enabled, Manager.scoreIncreased drives ScoreIncreased and
 * Manager.rubyScoreIncreased drives StarCollected. SaveHighScore ends a round: it reports the
 * score to the social, analytics and push services and stores a per-mode best under key_hs.
 * Per-mode keys append Stat.GetCurrentGameMode() to a prefix.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.ralvetro.services;

public class ScoreManager : MonoBehaviour {
	public static int score = 0;
	public static int highScore, lastScore, starScore;
    public static ScoreManager Instance = null;

	public Text UIGamePlayScore;
    public Text UIRubyScore;

    public static bool isHighScore;

    private int percentProgress = 1;

    private Vector3 initScale;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }

    }
    void Start () 
	
	{
        // A revival continues the round, so the score is kept; any other scene start resets it to
        // 0.
        if (!AdService.IS_IN_REVIVAL && !Manager.isPeriodicRevival)
        {
            score = 0;
        }

		if(UIRubyScore != null)
        {
            UIRubyScore.text = string.Empty + Stat.GetRubyScore();
        }
		if(UIGamePlayScore != null)
		{
            UIGamePlayScore.text = score.ToString();
        }

        // In the tutorial both labels are hidden; otherwise only the currency label is switched
        // on, and the score label keeps its state.
        if(GlobalData.isInTutorial)
        {
            UIRubyScore.gameObject.SetActive(false);
            UIGamePlayScore.gameObject.SetActive(false);
        }

        else
        UIRubyScore.gameObject.SetActive(true);
    }

    void Later()
    {
    }

    public void EnableInGameMenu()
    {
        UIRubyScore.gameObject.SetActive(true);
        UIGamePlayScore.gameObject.SetActive(true);

        UIRubyScore.transform.parent.gameObject.SetActive(true);
    }

    void StartOld () 
	
	{

        SetHighScore();
	}
	void OnEnable()
	{
		Manager.scoreIncreased += ScoreIncreased;
		Manager.rubyScoreIncreased += StarCollected;
	}

	void OnDisable()
	{
		Manager.scoreIncreased -= ScoreIncreased;
		Manager.rubyScoreIncreased -= StarCollected;
	}

    void StarCollected()
    {

        if(GlobalData.isInTutorial)
        {
            return;
        }

        if (!GlobalData.isInBonusRound)
            QuestService.LogStarCollectData();
        SoundManager.Instance.PlaySound(SoundManager.Instance.giveStar);
        // Each star adds one vc, and the label then shows the store balance.
        IStore.Give("vc", 1);
        if (UIRubyScore != null)
            UIRubyScore.text = string.Empty + IStore.GetBalance("vc");
    }

    /// <summary>
    /// Scales x and y up to 1+offset (1.2 with the defaults) and waits for that zoom, then starts
    /// the return to 1 without waiting for it.
    /// </summary>
    IEnumerator PingPongAnimation(GameObject go, float offset = 0.2f, float duration = 0.1f)
    {
        yield return StartCoroutine(Action2.ZoomTo(go, new Vector3(1f + offset, 1f + offset, 1f), duration));
        StartCoroutine(Action2.ZoomTo(go, Vector3.one, duration));
    }

    private void DisablePercentage()
    {
    }

    public void ScoreIncreased()
	{
		score++;

        if(GameModeManager.GetFinalMode() == FinalGameMode.TIME)
        {
            PinManager.Instance.timeRemain += 1;
        }

        // This is the fraction of the stored high score reached, clamped to 0..1. With a high
        // score of 40, a score of 10 gives 0.25; that meets step 1 (25) and moves percentProgress
        // to 2, and the next steps fire at 20 and 30. Once percentProgress is 4 the check stops,
        // so no step fires at 100 percent.
        float currentPercent = Mathf.Clamp01((float)score / (float)Stat.GetHighScore());

        if (((currentPercent * 100) >= percentProgress * 25) && (percentProgress < 4))
        {


            percentProgress += 1;

            // Cancelling first keeps a single pending DisablePercentage call, due 2 seconds after
            // the latest step.
            CancelInvoke("DisablePercentage");
            Invoke("DisablePercentage", 2f);
        }

        if (UIGamePlayScore != null)
        UIGamePlayScore.text = string.Empty + score;
    }

    public void SetHighScore()
    {
        // Writes under HighScore plus mode, a key apart from the key_hs used by SaveHighScore and
        // SyncScoreWithCloud.
        int  localHighScore = PlayerPrefs.GetInt("HighScore" + Stat.GetCurrentGameMode());
        if (localHighScore < score)
        {
            PlayerPrefs.SetInt("HighScore" + Stat.GetCurrentGameMode(), score);
        }
    }

	public void ShareScoreInFB()
	{
	}

    public void ScoreBasedAnalytics(int myScore)
    {
    }

    public void SaveHighScore()
	{
        if (GlobalData.isInTutorial)
        {
            return;
        }

        if (UIGamePlayScore != null)
        {
            UIGamePlayScore.text = string.Empty + score;
        }

        // This local hides the static highScore field, so the static field is not updated here.
        int highScore = PlayerPrefs.GetInt("key_hs"+ Stat.GetCurrentGameMode());

        SocialService.SetScore(score);
        com.ralvetro.services.Analytics.AnalyticsService.ReportScore(score);
        ScoreBasedAnalytics(score);
        PushNotificationService.PushNotificationHandler.Instance.SetPlayerExpertise(score);

        Stat.SetLastScore(score);
        // A tie does not count as a new best. isHighScore is only set here; Manager.Start clears it.
        if (score > highScore)
        {
            PlayerPrefs.SetInt("key_hs"+ Stat.GetCurrentGameMode(), score);
            highScore = score;

            isHighScore = true;
        }
    }
	public void SetScoreToGameOverUI()
	{
    }

    public void IncreaseScore()
    {
        StartCoroutine(IncreasingScore());
    }

    public void HideScore()
    {
        StartCoroutine(Action2.ZoomTo(UIGamePlayScore.gameObject, PV.VECTOR_0, 0.2f));
       
    }

    public void ResetScore()
    {
        // Format 00 pads to two digits, so 0 shows as 00; at scale zero the label stays hidden
        // until it is scaled up again.
        UIGamePlayScore.text = 0.ToString("00");
        UIGamePlayScore.gameObject.transform.localScale = Vector3.zero;
    }

    public void SyncScoreWithCloud()
    {
        SocialService.SetScore(PlayerPrefs.GetInt("key_hs"+ Stat.GetCurrentGameMode()));
    }

	public static void SaveLastScore()
	{
		PlayerPrefs.SetInt("lastScore"+ Stat.GetCurrentGameMode(),ScoreManager.score);
	}
	
	public static int GetLastScore()
	{
		return PlayerPrefs.GetInt("lastScore"+ Stat.GetCurrentGameMode());
	}
	
	public void GiveStar()
	{
        SoundManager.Instance.PlaySound(SoundManager.Instance.giveStar);

        if (!GlobalData.isInTutorial)
            IStore.Give("vc", 1);
	}

	IEnumerator IncreasingScore()
	{
        // Raises score directly rather than through ScoreIncreased, so no time bonus or progress
        // step happens on this path.
        score++;
		UIGamePlayScore.text = score.ToString("00");
        SoundManager.Instance.PlaySound(SoundManager.Instance.scoreCollect);
        yield return PV.WAIT_FOR_P2;
	}
}
