/*
 * Fills the statistics screen once, in Start, from Stat for the current final game mode, so the
 * values do not refresh while the page stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatPage : MonoBehaviour
{

	public Text UIBestScore;
	public Text UIGamePlayed;
	public  Text UITotalScore;
	public Text UIAvg;
	public Text UITimeSpent;
	public Text modeName;

	void Start ()
	{
		UIBestScore.text = Stat.GetBestScore ();
		UIGamePlayed.text = Stat.GetTotalGamePlayed ();
		UITotalScore.text = Stat.GetTotalScore ();
		UIAvg.text = Stat.GetAVG ();
		UITimeSpent.text = Stat.GetTimeSpent ();
		modeName.text = GameModeManager.GetFinalMode ().ToString ();

		// The enum name set above is replaced with a fixed label for the listed modes, with MIX
		// shown as WHACK; any other mode keeps its enum name.
		if (GameModeManager.GetFinalMode () == FinalGameMode.CLASSIC) {
			modeName.text = "CLASSIC";
		} else if (GameModeManager.GetFinalMode () == FinalGameMode.MIX) {
			modeName.text = "WHACK";
		} else if (GameModeManager.GetFinalMode () == FinalGameMode.TIME) {
			modeName.text = "TIME";
		} else if (GameModeManager.GetFinalMode () == FinalGameMode.VANISH) {
			modeName.text = "VANISH";
		} else if (GameModeManager.GetFinalMode () == FinalGameMode.BOTTLE) {
			modeName.text = "BOTTLE";
		} else if (GameModeManager.GetFinalMode () == FinalGameMode.BULB) {
			modeName.text = "BULB";
		} else if (GameModeManager.GetFinalMode () == FinalGameMode.COLOR) {
			modeName.text = "COLOR";
		}
	}
}
