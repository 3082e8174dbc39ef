using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home screen's labels: the currency balance (and its shadow, which PurchaseAnim counts on),
/// the best score and the last score of the current mode. The balance follows the store every
/// frame, as PurchasePage's does, so it shows the new amount once PurchaseAnim's count ends.
/// </summary>
public class ScoreHandler : MonoBehaviour {

	public static ScoreHandler Instance;

	public Text star, starShadow, highScore, score;

	void Awake () {
		Instance = this;
	}

	void Start () {
		star.text = "" + IStore.GetBalance ("vc");
		starShadow.text = star.text;
		highScore.text = Stat.GetBestScore ();
		score.text = "" + ScoreManager.GetLastScore ();
	}

	void Update () {
		star.text = "" + IStore.GetBalance ("vc");
	}
}
