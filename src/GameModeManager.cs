/*
 * Stores the final game mode as an integer in PlayerPrefs, and the static readers fetch it from
 * there. Start turns the PlayMode and EndMode flags into a final mode and copies the result to
 * PinManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameModeManager : MonoBehaviour {
	public const string LAST_SELECTED_MODE = "modePrefab";
	public const string PLAY_MODE = "PlayMode";
	public const string END_MODE = "EndMode";
	public const string FINAL_GAME_MODE = "FinalGameMode";
	public static GameModeManager Instance;
	public static List<string> gameModeNames = new List<string>();
	public static bool AUTO_START = false;

	private void Awake() {
		// Only the first instance is kept in Instance.
		if (Instance == null) Instance = this;
	}
	private void Start() {
		// These names follow the enum's declared order and are empty until Start has run.
		gameModeNames = System.Enum.GetValues(typeof(GameMode))
				.Cast<GameMode>()
				.Select(v => v.ToString())
				.ToList();
		
		// If both flags are 1, MIX wins. SetFinalGameMode clears EndMode, so the next check reads
		// 0.
		if(PlayerPrefs.GetInt(PLAY_MODE) == 1) {
			GameModeManager.SetFinalGameMode(FinalGameMode.MIX);
		}
		if (PlayerPrefs.GetInt(END_MODE) == 1) {
			GameModeManager.SetFinalGameMode(FinalGameMode.TIME);
		}

		PinManager.gPlayMode = GetFinalMode();
	}
	public static void SetFinalGameMode(FinalGameMode value) {
		// Clearing both flags makes the conversion in Start happen only once.
		PlayerPrefs.SetInt(END_MODE, 0);
		PlayerPrefs.SetInt(PLAY_MODE, 0);
		PlayerPrefs.SetInt(FINAL_GAME_MODE, (int)value);
	}
	public static bool IsFinalMode(FinalGameMode mode) {
		return PlayerPrefs.GetInt(FINAL_GAME_MODE) == (int)mode;
	}

	public static FinalGameMode GetFinalMode() {
		// With nothing stored, GetInt returns 0, so the enum value numbered 0 comes back.
		return (FinalGameMode)PlayerPrefs.GetInt(FINAL_GAME_MODE);
	}

	public static GameMode GetGameMode() {
		return GameMode.CLASSIC;
	}

	public static string GetGameModeName() {
		// The enum's numeric value is used as the index. This assumes the values run 0, 1, 2 in
		// declared order.
		return gameModeNames[(int)GetGameMode()];
	}
}
