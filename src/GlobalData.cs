/*
 * Holds scene-name constants and static flags shared across scripts. For example, CameraShake
 * stops updating while isInPause is true. The fields are static, so they keep their values across
 * scene loads until the code resets them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class GlobalData : MonoBehaviour {

	public const string LVL_LEVEL = "Level";
	public const string LVL_PAUSE = "Pause";
	public const string LVL_GAME = "GamePlay";
	public const string LVL_SHOP = "Purchase";
	public const string LVL_FW = "IncentiveWheel";
	public const string LVL_MODES = "MODES";
	public const string LVL_GAMEOVER = "Gameover";
	public const string LVL_FACEBOOK = "Gameplay-1";
	public const string First_Tutorial = "FirstTutorial";
	public static int highScore;

	public static string Out_Camera_Collider_Tag = "Main Camera";

	/// <summary>
	/// This starts as true, unlike the other flags, which default to false.
	/// </summary>
	public static bool hasGameStarted = true;
	public static bool newUpdatePending;
	
	public static int scoreTop;//score from top
	public static int scoreBottom;//score from bottom

	public static bool isInGamePlay;
	public static bool isInPause;
	public static bool isGameOver;
	public static bool isInTutorial;
	public static bool tutoButtonPressed;
	public static bool backFromTutorial;
	public static bool playFromPurchase;
	public static bool isInHouseAd;

	public static int GamePassed;
	public static int RevivalCounter;
	public static PlayerInfo lastUnlockedPlayerInfo;

	/// <summary>
	/// LVL_MENU is a static field rather than a constant, so other code can point it at another
	/// scene. It starts as the gameplay scene.
	/// </summary>
	public static string LVL_MENU = GlobalData.LVL_GAME;

	public static bool bonusRoundOffered;
	public static bool isInBonusRound;
	/// <summary>
	/// This is the default interval, ten, and it can be changed at run time.
	/// </summary>
	public static int  bonusRoundOfferInterval = 10;

}
