/*
 * Keeps play statistics in PlayerPrefs. Most keys carry the current final game mode as a suffix,
 * so each mode keeps separate totals, while the ruby total is shared. The first instance to Start
 * becomes the persistent Instance, and later ones only stop counting. CountSeconds credits one
 * second at once and makes Update add a second per full second of frame time; both are skipped
 * during the tutorial.
 */
using UnityEngine;
using System;

public class Stat : MonoBehaviour
{
	public static Stat Instance = null;
	public const string TOTAL_SCORE = "stat_TotalScore";
	public const string GAME_PLAYED = "stat_GamePlayed";
	public const string TIME_SPENT = "stat_TimeSpent";
	public const string TOTAL_RUBY_COLLECTED = "stat_RubyCollected";
	public bool countingSeconds;
	bool startCounting;
	float timer;

	void Awake ()
	{
	}

	public static string GetCurrentGameMode ()
	{
		return GameModeManager.GetFinalMode ().ToString ();
	}

	void Start ()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			StopCountingSeconds ();
		}
	}

	public void GiveFreeRuby ()
	{
		// Grants only when the balance is exactly zero, and adds the grant to the collected total.
		if (IStore.GetBalance ("vc") == 0) {
			PlayerPrefs.SetInt (TOTAL_RUBY_COLLECTED, GetRubyScore () + 2000);
			IStore.Give ("vc", 2000);
		}
	}

	public static void SetGamePlayCounts ()
	{
		int gamePlayed = PlayerPrefs.GetInt (GAME_PLAYED + GetCurrentGameMode ());
		gamePlayed = gamePlayed + 1;
		PlayerPrefs.SetInt (GAME_PLAYED + GetCurrentGameMode (), gamePlayed);
	}

	public static void SetLastScore (int lastScore)
	{
		PlayerPrefs.SetInt ("LastScore" + GetCurrentGameMode (), lastScore);
	}

	public static int GetLastScore ()
	{
		return PlayerPrefs.GetInt ("LastScore" + GetCurrentGameMode ());
	}

	public static void SetScore ()
	{
		int score = PlayerPrefs.GetInt (TOTAL_SCORE + GetCurrentGameMode ());
		// Adds ScoreManager.score to the stored total, so every call for the same game adds it
		// again.
		PlayerPrefs.SetInt (TOTAL_SCORE + GetCurrentGameMode (), score + ScoreManager.score);
	}

	public static void SetRuby ()
	{
		int starScore = PlayerPrefs.GetInt (TOTAL_RUBY_COLLECTED);
		PlayerPrefs.SetInt (TOTAL_RUBY_COLLECTED, starScore + ScoreManager.starScore);
	}

	public static int GetRubyScore ()
	{	
		return PlayerPrefs.GetInt (TOTAL_RUBY_COLLECTED);
	}

	void Update ()
	{
		if (!startCounting)
			return;
		
		if (GlobalData.isInTutorial)
			return;
		
		timer += Time.deltaTime;
		// A frame that brings timer to 1.03 credits one second and resets timer to 0, dropping the
		// 0.03.
		if (timer >= 1f) {
			int timeSpent = PlayerPrefs.GetInt (TIME_SPENT + GetCurrentGameMode ());
			timeSpent = timeSpent + 1;
			PlayerPrefs.SetInt (TIME_SPENT + GetCurrentGameMode (), timeSpent);
			timer = 0;
		}

	}

	public void CountSeconds ()
	{
		if (GlobalData.isInTutorial)
			return;
		
		startCounting = true;
		int timeSpent = PlayerPrefs.GetInt (TIME_SPENT + GetCurrentGameMode ());
		timeSpent = timeSpent + 1;
		PlayerPrefs.SetInt (TIME_SPENT + GetCurrentGameMode (), timeSpent);
	}

	public void StopCountingSeconds ()
	{
		startCounting = false;
		// CancelInvoke stops any Invoke calls pending on this component.
		CancelInvoke ();
	}

	public static TimeSpan GetTotalTime ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT + GetCurrentGameMode ()));
	}

	public static string GetTotalGamePlayed ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED + GetCurrentGameMode ()).ToString ();
	}

	public static string GetBestScore ()
	{
		return PlayerPrefs.GetInt ("key_hs" + GetCurrentGameMode ()).ToString ();
	}	

	public static int GetHighScore ()
	{
		// Reads the same key_hs key as GetBestScore, but returns it as an int.
		return PlayerPrefs.GetInt ("key_hs" + GetCurrentGameMode ());
	}

	public static string GetTotalScore ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE + GetCurrentGameMode ()).ToString ();
	}

	public static string GetAVG ()
	{
		try {
			// Integer division truncates, so 250 over 3 games gives 83; with no games played, the
			// DivideByZeroException is caught and "0" is returned.
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE + GetCurrentGameMode ()) / PlayerPrefs.GetInt (GAME_PLAYED + GetCurrentGameMode ());
			return avg.ToString ();
		} catch (DivideByZeroException) {
			return 0 + string.Empty;
		}
	}

	public static string GetTimeSpent ()
	{
		// Whole hours are counted from the total, past 24 too, and always come with minutes and
		// seconds: 3600 seconds reads as 1h 0m 0s.
		if (GetTotalTime ().TotalHours >= 1) {
			return (int)GetTotalTime ().TotalHours + "h " + GetTotalTime ().Minutes + "m " + GetTotalTime ().Seconds + "s";
		}

		// Only totals under an hour reach here: 125 seconds reads as 2m 5s, and under a minute
		// only seconds are shown.
		if (GetTotalTime ().Minutes >= 1) {
			if (GetTotalTime ().Hours < 1) {
				return GetTotalTime ().Minutes + "m " + GetTotalTime ().Seconds + "s";
			}
		}

		return GetTotalTime ().Seconds + "s";

	}

	internal class Ins
	{
	}
}
