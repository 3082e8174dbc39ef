/*
 * Spawns and scrolls the game's targets: pins, bottles, bulbs, stars, power-ups, spikes and extra
 * lives are taken from preloaded pools, placed at x = -4 and moved along +x every frame until they
 * pass x = 10 and are deactivated. Update first runs the TIME or bonus-round countdown. When the
 * spawn interval has elapsed and few enough pin-like objects are alive, it rolls a number against
 * the percentage bands in IsTimeNow to choose what to spawn, then moves every active object. In
 * MIX play, listObs pairs each spawned object with a pooled hole that AddRoundPlatform keeps under
 * it. In VANISH mode, objects fade near the hammer's shadow and are tracked in inBlink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PinManager : MonoBehaviour {
	/// <summary>
	/// Shared speed that Start and SetModeSpeed copy into moveSpeed; in TIME mode and bonus rounds
	/// Update recomputes it from the score every frame.
	/// </summary>
	public static float CURRENT_MOVE_SPEED;
	public static float MOVE_SPEED_CLASSIC = 6.5f;
	public static float MOVE_SPEED_WHACK = 4.5f;
	public static float MOVE_SPEED_VANISH = 5.5f;
	/// <summary>
	/// IsTimeNow reads these four weights as band widths on a 1 to 100 roll. As given they sum to
	/// 100, so every unboosted roll lands in some band. Changing one weight shifts the bands of the
	/// others once they are sorted.
	/// </summary>
	public static int PIN_PERCENT = 65;
	public static int STAR_PERCENT = 20;
	public static int TIME_PERCENT = 7;
	public static int BOMB_PERCENT = 8;
	public static int test = 65;

	/// <summary>
	/// World units per second along +x, multiplied by relSpeed; while it is zero or below, Update
	/// returns at once, so nothing spawns or moves.
	/// </summary>
	public float moveSpeed = 6.5f;
	public float stayTime = 0.5f;
	/// <summary>
	/// Seconds that must pass since the last spawn before the next spawn check; the burst logic at
	/// the end of each spawn attempt rewrites it.
	/// </summary>
	public float minTimeIntervalToActivePin = 1f;
	/// <summary>
	/// Time accumulated since the last spawn; it starts at 5, so the first check in Update passes
	/// immediately.
	/// </summary>
	public float deltaTime = 5f;
	public bool isToMove = true;
	public GameObject platform, camera;
	public Image timeBar;
	[HideInInspector]
	public float relSpeed = 1f;

	[HideInInspector]
	public bool canProduce = true;

	public List<GameObject> pinList = new List<GameObject> ();
	public List<GameObject> bottleList = new List<GameObject> ();
	public List<GameObject> bulbList = new List<GameObject> ();
	public List<GameObject> spikesList = new List<GameObject> ();
	public List<GameObject> starList = new List<GameObject> ();
	public List<GameObject> pwList = new List<GameObject> ();
	public List<GameObject> lifeList = new List<GameObject>();
	public List<GameObject> holeList = new List<GameObject>();

	/// <summary>
	/// Maps a spawned object to the pooled hole it sits in during MIX play; entries are added at
	/// spawn only if missing and removed once the object is inactive or past the right edge.
	/// </summary>
	public Dictionary<GameObject, GameObject> listObs = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Keys are the renderer-bearing objects currently faded in VANISH mode: the pin itself, a
	/// bottle's first grandchild, or a bulb's first child. Every value added here is true.
	/// </summary>
	public Dictionary<GameObject, bool> inBlink = new Dictionary<GameObject, bool>();

	/// <summary>
	/// Static play mode that most spawn branches reset to DEFAULT; only the value MIX matters
	/// below, where it turns on hole pairing and the longer spawn interval.
	/// </summary>
	public static FinalGameMode gPlayMode;
	public COLOR_MODE_PIN colorPin;

	public GameObject prefab;
	public GameObject bottlePref;
	public GameObject bulbPref;
	public GameObject spikesPref;
	public GameObject starPrefs;
	public GameObject pwPrefs;
	public GameObject bombExplosion;
	public GameObject hitParticle;
	public GameObject tapHand;
	public GameObject dontTapHand;
	public GameObject starParticle;
	public GameObject pwParticle;

	public GameObject lifePrefs;
	public GameObject lifeParticle;
	public GameObject holePrefs;
	public int scoreToGetLife = 10;

	public GameObject end;
	public GameObject[] pinPrefs;

	public GameObject colorModePopup;
	public Sprite[] colorModeSprites;
	public Text modeName;

	/// <summary>
	/// Counts live pins, bottles and bulbs: it is incremented at spawn and decremented when one
	/// passes x = 10, and a new spawn needs it to be at most minPin.
	/// </summary>
	public int currentPins;

	public static PinManager Instance;

	/// <summary>
	/// The first instance to wake becomes the shared Instance; later ones leave it unchanged, and
	/// the methods below that go through Instance rely on it being set.
	/// </summary>
	void Awake(){
		if (Instance == null)
			Instance = this;
	}

	/// <summary>
	/// Restores the one-second grace period before the TIME countdown starts draining again.
	/// </summary>
	public void ResetDelayTime(){
		delayTime = 1f;
	}

	public void SetModeSpeed(){ 
		if (GameModeManager.GetFinalMode() == FinalGameMode.CLASSIC)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_CLASSIC;
		else if (GameModeManager.GetFinalMode() == FinalGameMode.MIX)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_WHACK;
		
		if (GameModeManager.GetFinalMode() == FinalGameMode.TIME && !GlobalData.isInBonusRound)
			CURRENT_MOVE_SPEED = Instance.GetSpeedWithScore (ScoreManager.score);

		if (GameModeManager.GetFinalMode ()== FinalGameMode.VANISH)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_VANISH;
		
		if (GameModeManager.GetFinalMode () == FinalGameMode.BOTTLE || GameModeManager.GetFinalMode () == FinalGameMode.BULB)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_CLASSIC;

		CURRENT_MOVE_SPEED = 8f;
		
		// Copies the shared speed into this instance and refills the countdown to 15.5 seconds,
		// which Update draws as a 0.775 bar fill.
		Instance.moveSpeed = CURRENT_MOVE_SPEED;
		timeRemain = 15.5f;
	}
	// Use this for initialization
	void Start () {
		// The starting speed depends on the mode: COLOR shares the classic speed, and TIME starts
		// from the score table, so a score of 25 would start at 7.
		if (GameModeManager.GetFinalMode () == FinalGameMode.CLASSIC || GameModeManager.GetFinalMode () == FinalGameMode.COLOR)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_CLASSIC;
		else if (GameModeManager.GetFinalMode () == FinalGameMode.MIX)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_WHACK;

		if (GameModeManager.GetFinalMode() == FinalGameMode.TIME)
			CURRENT_MOVE_SPEED = Instance.GetSpeedWithScore (ScoreManager.score);

		if (GameModeManager.GetFinalMode () == FinalGameMode.VANISH)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_VANISH;

		if (GameModeManager.GetFinalMode () == FinalGameMode.BOTTLE || GameModeManager.GetFinalMode () == FinalGameMode.BULB)
			CURRENT_MOVE_SPEED = PinManager.MOVE_SPEED_CLASSIC;

		// When the MODE_SET preference is 1 the label shows the current mode; otherwise it shows
		// the localized generic label.
		if (PlayerPrefs.GetInt ("MODE_SET") == 1) {
			if (GameModeManager.GetFinalMode () == FinalGameMode.CLASSIC) { 
				modeName.text = "CLASSIC";
			}

			if (GameModeManager.GetFinalMode () == FinalGameMode.MIX ) {
				modeName.text = "WHACK";
			}

			if (GameModeManager.GetFinalMode () == FinalGameMode.TIME) {
				modeName.text = "TIME";
			}

			if (GameModeManager.GetFinalMode () == FinalGameMode.VANISH) {
				modeName.text = "VANISH";
			}

			if (GameModeManager.GetFinalMode () == FinalGameMode.BOTTLE) {
				modeName.text = "BOTTLE";
			}

			if (GameModeManager.GetFinalMode () == FinalGameMode.BULB) {
				modeName.text = "BULB";
			}

			if (GameModeManager.GetFinalMode () == FinalGameMode.COLOR) {
				modeName.text = "COLOR";
			}

			if (GameModeManager.GetFinalMode () == FinalGameMode.SHUFFLE) {
				modeName.text = FinalGameMode.SHUFFLE.ToString ();
			}
		} else {
			modeName.text = Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.game_modes));
		}

		moveSpeed = CURRENT_MOVE_SPEED;

		timebarColor = timeBar.color;
		lifeFound = false;

		// Random.Range with int bounds 0 and 4 yields 0 to 3, so pinPrefs needs at least four
		// entries; the pin pool is preloaded with the chosen color only.
		if (GameModeManager.GetFinalMode () == FinalGameMode.COLOR) {
			colorPin = (COLOR_MODE_PIN)Random.Range (0, 4);
			ObjectPool.PreloadObjects (10, pinPrefs [(int)colorPin], this.transform, pinList);
		} else {
			ObjectPool.PreloadObjects (10, prefab, this.transform, pinList);
		}

		ObjectPool.PreloadObjects (10, bottlePref, this.transform, bottleList);
		ObjectPool.PreloadObjects (10, bulbPref, this.transform, bulbList);
			
		ObjectPool.PreloadObjects(3, starPrefs, this.transform, starList);
		ObjectPool.PreloadObjects(3, spikesPref, this.transform, spikesList);
		ObjectPool.PreloadObjects(3, pwPrefs, this.transform, pwList);

		if (gPlayMode == FinalGameMode.MIX)
			lightSrc.eulerAngles = new Vector3 (145, lightSrc.eulerAngles.y, lightSrc.eulerAngles.z);

		// This runs before the 30 holes are preloaded, so the holeList loops inside it see only
		// holes already pooled, while the hole prefab's own children are switched first.
		ChangePlatform ();

		ObjectPool.PreloadObjects (30, holePrefs, this.transform, holeList);
	}

	/// <summary>
	/// Forces every object in inBlink visible with full alpha on all its materials; the entries
	/// themselves stay in the dictionary.
	/// </summary>
	public void SetAllFixed(){
		foreach (GameObject go in Instance.inBlink.Keys) {
			go.GetComponent<MeshRenderer> ().enabled = true;
			foreach (Material mt in go.GetComponent<MeshRenderer>().materials)
				mt.color = new Vector4 (mt.color.r, mt.color.g, mt.color.b, 1);
		}
	}

	/// <summary>
	/// Maps score to speed in steps with inclusive upper bounds: 20 or less uses the classic 6.5,
	/// 45 gives 7.5, 100 gives 8.5, and anything above 140 gives 9.5.
	/// </summary>
	public float GetSpeedWithScore(int score){
		if (score <= 20) {
			return PinManager.MOVE_SPEED_CLASSIC;
		} else if (score > 20 && score <= 30) {
			return 7;
		} else if (score > 30 && score <= 50) {
			return 7.5f;
		} else if (score > 50 && score <= 70) {
			return 8;
		} else if (score > 70 && score <= 100) {
			return 8.5f;
		} else if (score > 100 && score <= 120) {
			return 9;
		} else if (score > 120 && score <= 140) {
			return 9.25f;
		} else {
			return 9.5f;
		}
	}

	public void ChangePlatform ()
	{
		// Every child of the platform, the camera, the hole prefab's first child and each pooled
		// hole's first child is switched off, and only the child at the saved CURRENT_PLATFORM
		// index is switched on. That index must therefore be valid for all of them and for
		// particleColor. GetInt returns 0 when the key is unset.
		for (int i = 0; i < platform.transform.childCount; i++)
			platform.transform.GetChild (i).gameObject.SetActive (false);
		
		for (int i = 0; i < holePrefs.transform.GetChild (0).childCount; i++)
			holePrefs.transform.GetChild (0).GetChild (i).gameObject.SetActive (false);
		
		for (int i = 0; i < camera.transform.childCount; i++)
			camera.transform.GetChild (i).gameObject.SetActive (false);
		
		foreach (GameObject go in Instance.holeList) {
			for (int i = 0; i < holePrefs.transform.GetChild (0).childCount; i++)
				go.transform.GetChild (0).GetChild (i).gameObject.SetActive (false);
		}
		
		foreach (GameObject go in Instance.holeList) {
			go.transform.GetChild (0).GetChild (PlayerPrefs.GetInt ("CURRENT_PLATFORM")).gameObject.SetActive (true);
		}

		platform.transform.GetChild (PlayerPrefs.GetInt ("CURRENT_PLATFORM")).gameObject.SetActive (true);
		holePrefs.transform.GetChild (0).GetChild (PlayerPrefs.GetInt ("CURRENT_PLATFORM")).gameObject.SetActive (true);
		camera.transform.GetChild (PlayerPrefs.GetInt ("CURRENT_PLATFORM")).gameObject.SetActive (true);

		ps1.material.SetColor ("_Color", particleColor [PlayerPrefs.GetInt ("CURRENT_PLATFORM")]);
		ps2.material.SetColor ("_Color", particleColor [PlayerPrefs.GetInt ("CURRENT_PLATFORM")]);

		// In SHUFFLE mode the platform manager is also told to switch, but only if it exists.
		if (GameModeManager.IsFinalMode (FinalGameMode.SHUFFLE) && PlatformManager.Instance) {
			PlatformManager.Instance.ChangePlatform ();
		}
	}

	/// <summary>
	/// Runs 10 seconds after a power-up spawns and allows the next one.
	/// </summary>
	void ResetPowerup(){
		powerupFound = false;
	}

	public Renderer ps1, ps2;
	public Transform lightSrc;

	/// <summary>
	/// Keeps an object's paired hole under it in MIX play. Rigidbody mass serves as a state flag:
	/// spawns set it to 1, and 2 means the object has already risen. Objects with no entry in
	/// listObs are ignored.
	/// </summary>
	void AddRoundPlatform(GameObject go){
		if (canProduce == false) {
			return;
		}

		GameObject plat = null;

		if (listObs.TryGetValue (go, out plat)){
			plat.SetActive (true);
			// A MIX object spawns at x = -4 and y = -1.4. Once x exceeds -1, which takes 3 units
			// or about 0.375 s at speed 8, its mass becomes 2 and its local y tweens up by 2 over
			// 0.2 s. The mass check makes this happen once per spawn.
			if (go.transform.position.x > -1f && go.GetComponent<Rigidbody> ().mass == 1) {
				go.GetComponent<Rigidbody> ().mass = 2;
				LeanTween.moveLocalY (go.gameObject, go.transform.localPosition.y + 2, 0.2f);
			}
			// While mass is 1, the hole follows the object's whole local position. At mass 2 it
			// copies only x and keeps its own height, so the object rises out of it.
			if (go.GetComponent<Rigidbody> ().mass == 1) {
				plat.transform.localPosition = go.transform.localPosition;
			} else if (go.GetComponent<Rigidbody> ().mass == 2) {
				plat.transform.localPosition = new Vector3 (go.transform.localPosition.x, plat.transform.localPosition.y, plat.transform.localPosition.z);
			}
		}
	}

	public int minPin = 0;

	[HideInInspector]
	public bool powerupFound = false;

	/// <summary>
	/// shortBurst counts consecutive short intervals, and burst counts how many spawn attempts
	/// remain in the current burst.
	/// </summary>
	private int shortBurst = 0;
	public bool doNotDie = false;
	 
	private int burst = 0;

	/// <summary>
	/// Returns true when the roll falls inside the band whose width equals the given percentage.
	/// Rolls above 100, which tutorial boosts can produce, match no band.
	/// </summary>
	bool IsTimeNow(float rand, int percentage){
		List<int> list = new List<int>();

		list.Add(PIN_PERCENT);
		list.Add(STAR_PERCENT);
		list.Add(TIME_PERCENT);
		list.Add(BOMB_PERCENT);

		// Sorted ascending, the default bands are TIME 0–7, BOMB 7–15, STAR 15–35 and PIN 35–100.
		// A roll of 50 returns true only for PIN_PERCENT. Bounds are inclusive, so a roll of 7
		// matches both TIME and BOMB. If two weights were equal, a query for that value would
		// match either band.
		list.Sort ((a, b) => {
			return a.CompareTo(b);
		});

		int minValue = 0; 

		for (int i = 0; i < list.Count; ++i) {
			if (rand >= minValue && rand <= (minValue + list [i])) {
				if (list [i] == percentage)
					return true;
			}
			minValue += list [i];
		}

		return false;
	}

	public Color[] particleColor;

	[HideInInspector]
	public bool lifeFound = false;
	[HideInInspector]
	public bool noLife = false;

	[HideInInspector]
	public int lastScore = 0;

	private Vector3 pinChildPos;

	/// <summary>
	/// Gives the "time up" popup a second on screen, closes it, then fires game over half a second
	/// later. These waits use scaled time.
	/// </summary>
	IEnumerator TimeFinishCall(){
		yield return new WaitForSeconds(1f);
		Notification.Notify.ClosePopUp();
		yield return new WaitForSeconds(0.5f);
		Manager.GameOverEvent();
	}

	[HideInInspector]
	public int fromRevival = 0;

	private float gameTimeSpent = 0;

	[HideInInspector]
	public float timeRemain = 6;
	private bool startBlink = false;

	/// <summary>
	/// Grace period counted down before timeRemain starts draining.
	/// </summary>
	private float delayTime = 1;

	private Color timebarColor;

	[HideInInspector]
	public GameMode tempMode;

	/// <summary>
	/// Starts true and is set after any star, power-up or bomb, so the next spawn check takes the
	/// pin branch regardless of the roll. Only an actual pin, bottle or bulb spawn clears it.
	/// </summary>
	private bool lastWasNotPin = true;

	void InCrossyMode(){

	}

	void Update () {
		// No spawning, countdown or movement happens outside gameplay or while the speed is zero
		// or negative.
		if (GlobalData.isInGamePlay == false || moveSpeed <= 0)
			return;

		// SHUFFLE mode leaves all spawning and movement to other code; the hook called here does
		// nothing.
		if (GameModeManager.GetFinalMode() == FinalGameMode.SHUFFLE) {
			InCrossyMode ();
			return;
		}

		if (canProduce) {
			deltaTime += Time.deltaTime;

			// The countdown runs in TIME mode or any bonus round and only while spawning is
			// allowed.
			if (GameModeManager.GetFinalMode () == FinalGameMode.TIME || GlobalData.isInBonusRound) {
				if (delayTime > 0)
					delayTime -= Time.deltaTime;
				if (delayTime <= 0)
					timeRemain -= Time.deltaTime * 1.5f * Time.timeScale;

				if (!GlobalData.isInTutorial) {
					timeBar.gameObject.SetActive (true);
					timeBar.transform.parent.transform.gameObject.SetActive (true);
				}
				// Below 5 seconds a looping red ping-pong tween starts once; above 5 it is paused
				// and the bar's original color is restored at full alpha.
				if (timeRemain < 5 && startBlink == false) {
					startBlink = true;
					LeanTween.color (timeBar.GetComponent<RectTransform> (), new Color (1f, 0, 0), 0.2f).setLoopPingPong ();
				}
				if (timeRemain > 5f) {
					startBlink = false;
					timeBar.color = new Color (timebarColor.r, timebarColor.g, timebarColor.b, 1f);
					LeanTween.pause (timeBar.gameObject);
				}
				// Clamps the countdown at zero, stops gameplay so this block cannot repeat, and
				// shows the popup only outside bonus rounds before the game-over coroutine.
				if (timeRemain < 0) {
					timeRemain = 0;
					SoundManager.Instance.PlaySound (SoundManager.Instance.timeOver);
					GlobalData.isInGamePlay = false;
					if (GlobalData.isInBonusRound == false) {
						Notification.Notify.OpenPopUp ("TIME UP!", string.Empty, Notification.TYPE.TIME_UP);
					}
					StartCoroutine (TimeFinishCall ());
				}
				timeBar.fillAmount = timeRemain * 0.05f;
				if (GlobalData.isInBonusRound == false)
					CURRENT_MOVE_SPEED = Instance.GetSpeedWithScore (ScoreManager.score);

				// Caps the score-based speed at 9 for CLASSIC and other modes and at 7 for MIX, so
				// the table's top values of 9.25 and 9.5 are never used.
				if (GameModeManager.GetFinalMode () == FinalGameMode.CLASSIC) {
					if (CURRENT_MOVE_SPEED > 9f)
						CURRENT_MOVE_SPEED = 9f;
				} else if (GameModeManager.GetFinalMode () == FinalGameMode.MIX) {
					if (CURRENT_MOVE_SPEED > 7f)
						CURRENT_MOVE_SPEED = 7f;
				} else {
					if (CURRENT_MOVE_SPEED > 9)
						CURRENT_MOVE_SPEED = 9;
				}
			}
		}

		// A spawn needs both the elapsed interval and no more than minPin live pin-like objects;
		// with the default minPin of 0, a new one waits until the last has left.
		if (deltaTime > minTimeIntervalToActivePin && currentPins <= minPin && canProduce == true) {
			// With int bounds this yields 1 to 100, stored as a float.
			float rand = UnityEngine.Random.Range (1, 101);

			int tutorialBoost = 0;

			// In the tutorial, the boost shifts the roll up before each check: by 50 for pins, 35
			// for stars and 30 for power-ups. A raw roll of 10 therefore becomes 60 and spawns a
			// pin. The bomb check is unboosted.
			if (GlobalData.isInTutorial) {
				tutorialBoost = 20;
			}

			// Pins are blocked while the hammer holds a life and during bonus rounds, so those
			// frames fall through to the star branch.
			if ((IsTimeNow (rand + tutorialBoost * 2.5f, PIN_PERCENT) || lastWasNotPin) && Hammer.Instance.gotLife == false && GlobalData.isInBonusRound == false) {
				// An extra life appears once the score exceeds lastScore plus scoreToGetLife, for
				// example above 10 from 0. noLife then blocks any further life until other code
				// clears it. A life leaves lastWasNotPin unchanged and does not count in
				// currentPins.
				if (noLife == false && ScoreManager.score > lastScore + scoreToGetLife && !GlobalData.isInTutorial) {
					noLife = true;
					GameObject life = ObjectPool.Get.Object (lifePrefs, this.transform, lifeList);
					life.GetComponent<Rigidbody> ().mass = 1;
					life.GetComponent<BoxCollider> ().enabled = true;
					life.transform.GetChild (0).gameObject.SetActive (true);						
					
					// In CLASSIC play the life sits on the track; otherwise it is paired with a
					// pooled hole and starts below it at y = -1.4.
					if (gPlayMode == FinalGameMode.CLASSIC)
						life.transform.position = new Vector3 (-4, 0.22f, 0.05f);
					else {
						if (!listObs.ContainsKey (life))
							listObs.Add (life, ObjectPool.Get.Object (holePrefs, this.transform, holeList));
						life.transform.position = new Vector3 (-4, -1.4f, -0.3f);
					}

					life.SetActive (true);
					deltaTime = 0;
				} else {
					lastWasNotPin = false;
					tempMode = GameMode.CLASSIC;

					// MIX alternates between two modes by the parity of GlobalData.GamePassed, and
					// TIME and VANISH cycle through three. Every single-type mode resets gPlayMode
					// to DEFAULT.
					if (GameModeManager.GetFinalMode () == FinalGameMode.MIX)
						tempMode = ((GameMode)(1 + GlobalData.GamePassed % 2));
					else if (GameModeManager.GetFinalMode () == FinalGameMode.TIME || GameModeManager.GetFinalMode () == FinalGameMode.VANISH) {
						tempMode = ((GameMode)(GlobalData.GamePassed % 3));
						gPlayMode = FinalGameMode.DEFAULT;
					} else if (GameModeManager.GetFinalMode () == FinalGameMode.BOTTLE) {
						tempMode = GameMode.BOTTLE;
						gPlayMode = FinalGameMode.DEFAULT;
					} else if (GameModeManager.GetFinalMode () == FinalGameMode.BULB) {
						tempMode = GameMode.BULB;
						gPlayMode = FinalGameMode.DEFAULT;
					} else if (GameModeManager.GetFinalMode () == FinalGameMode.COLOR) {
						tempMode = GameMode.CLASSIC;
						gPlayMode = FinalGameMode.DEFAULT;
					}

					// Each kind of object spawns at its own resting height. Mass 1 marks it as not
					// yet risen for AddRoundPlatform, and the y and z rotation is reset so a
					// reused object does not keep an earlier spin. Its first child is switched on
					// and its second switched off.
					if (tempMode == GameMode.BOTTLE) {
						GameObject bottle = ObjectPool.Get.Object (bottlePref, this.transform, bottleList);
						bottle.transform.GetChild (0).gameObject.SetActive (true);
						bottle.transform.GetChild (1).gameObject.SetActive (false);

						if (GameModeManager.GetFinalMode () != FinalGameMode.MIX)
							bottle.transform.position = new Vector3 (-4, 0.365f, 0);
						else {
							if (!listObs.ContainsKey (bottle))
								listObs.Add (bottle, ObjectPool.Get.Object (holePrefs, this.transform, holeList));
							bottle.transform.position = new Vector3 (-4, -1.4f, -0.3f);
						}
						bottle.transform.localEulerAngles = new Vector3 (bottle.transform.localEulerAngles.x, 0, 0);
						bottle.GetComponent<Rigidbody> ().mass = 1;
						bottle.SetActive (true);
						bottle.GetComponent<Collider> ().enabled = true;
						bottle.layer = LayerMask.NameToLayer ("Pin");
					} else if (tempMode == GameMode.CLASSIC) {	
						GameObject pin = null;

						// In COLOR mode, Random.Range(0, 30) < 15 is a 50% chance, and any score
						// below 1, to use the target color; otherwise any of the four colors is
						// picked, which can still be the target.
						if (GameModeManager.GetFinalMode () == FinalGameMode.COLOR) {
							if (UnityEngine.Random.Range (0, 30) < 15 || ScoreManager.score < 1)
								pin = ObjectPool.Get.Object (pinPrefs [(int)colorPin], this.transform, pinList);
							else
								pin = ObjectPool.Get.Object (pinPrefs [UnityEngine.Random.Range (0, 4)], this.transform, pinList);
						} else
							pin = ObjectPool.Get.Object (prefab, this.transform, pinList);

						gPlayMode = FinalGameMode.DEFAULT;

						if (GameModeManager.GetFinalMode () != FinalGameMode.MIX) {
							pin.transform.position = new Vector3 (-4, 0.12f, 0);
						} else {
							if (!listObs.ContainsKey (pin))
								listObs.Add(pin, ObjectPool.Get.Object (holePrefs, this.transform, holeList));
							pin.transform.position = new Vector3(-4, -1.4f, -0.3f);
						} 
						pin.transform.localEulerAngles = new Vector3 (pin.transform.localEulerAngles.x, 0, 0);
						pin.GetComponent<Rigidbody> ().mass = 1;
						pin.SetActive (true);
						pin.GetComponent<Collider> ().enabled = true;
						pin.layer = LayerMask.NameToLayer ("Pin");
					} else if (tempMode == GameMode.BULB) {	
						GameObject bulb = ObjectPool.Get.Object (bulbPref, this.transform, bulbList);
						bulb.transform.GetChild (0).gameObject.SetActive (true);
						bulb.transform.GetChild (1).gameObject.SetActive (false);
						if (GameModeManager.GetFinalMode () != FinalGameMode.MIX)
							bulb.transform.position = new Vector3 (-4, 0.48f, 0);
						else {
							if (!listObs.ContainsKey (bulb))
								listObs.Add (bulb, ObjectPool.Get.Object (holePrefs, this.transform, holeList));
							bulb.transform.position = new Vector3 (-4, -1.4f, 0);
						}
						bulb.transform.localEulerAngles = new Vector3 (bulb.transform.localEulerAngles.x, 0, 0);
						bulb.GetComponent<Rigidbody> ().mass = 1;
						bulb.SetActive (true);
						bulb.GetComponent<Collider> ().enabled = true;
						bulb.layer = LayerMask.NameToLayer ("Pin");
					}

					// Only pins, bottles and bulbs count toward currentPins, so stars, power-ups,
					// spikes and lives never hold back the next spawn.
					currentPins++;
					deltaTime = 0;
				}
			} else if (IsTimeNow (rand + tutorialBoost * 1.75f, STAR_PERCENT) || fromRevival > 0 || GlobalData.isInBonusRound) {
				lastWasNotPin = true;

				fromRevival--;
				Hammer.Instance.gotLife = false;
				GameObject star = ObjectPool.Get.Object (starPrefs, this.transform, starList);
				star.transform.position = new Vector3 (-4, 0.22f, 0.05f);
				star.GetComponent<BoxCollider> ().enabled = true;
				star.transform.GetChild (0).gameObject.SetActive (true);
				star.GetComponent<Rigidbody> ().mass = 1;

				if (GameModeManager.GetFinalMode () != FinalGameMode.MIX)
					star.transform.position = new Vector3 (-4, 0.22f, 0.05f);
				else {
					if (!listObs.ContainsKey (star))
						listObs.Add (star, ObjectPool.Get.Object (holePrefs, this.transform, holeList));
					star.transform.position = new Vector3 (-4, -1.4f, -0.3f);
				}

				star.SetActive (true);
				deltaTime = 0;
			} else if (IsTimeNow (rand + tutorialBoost * 1.5f, TIME_PERCENT) && powerupFound == false && ScoreManager.score > 5) {
				Invoke ("ResetPowerup", 10f);
				lastWasNotPin = true;
				powerupFound = true;
				GameObject powerup = ObjectPool.Get.Object (pwPrefs, this.transform, pwList);
				powerup.GetComponent<BoxCollider> ().enabled = true;
				powerup.transform.GetChild (0).gameObject.SetActive (true);
				powerup.GetComponent<Rigidbody> ().mass = 1;
				
				if (GameModeManager.GetFinalMode () != FinalGameMode.MIX)
					powerup.transform.position = new Vector3 (-4, 0.22f, 0.05f);
				else {
					if (!listObs.ContainsKey (powerup))
						listObs.Add (powerup, ObjectPool.Get.Object (holePrefs, this.transform, holeList));
					powerup.transform.position = new Vector3 (-4, -1.4f, -0.3f);
				}
				
				powerup.SetActive (true);
				deltaTime = 0;
			} else if (IsTimeNow (rand, BOMB_PERCENT)) {
				lastWasNotPin = true;
				GameObject spikes = ObjectPool.Get.Object (spikesPref, this.transform, spikesList);
				spikes.transform.position = new Vector3 (-4, 0.094f, -0.45f);
				spikes.GetComponent<Rigidbody> ().mass = 1;
				spikes.GetComponent<BoxCollider> ().enabled = true;
				spikes.transform.GetChild (0).gameObject.SetActive (true);

				if (GameModeManager.GetFinalMode () != FinalGameMode.MIX)
					spikes.transform.position = new Vector3 (-4, 0.094f, -0.45f);
				else {
					if (!listObs.ContainsKey (spikes))
						listObs.Add (spikes, ObjectPool.Get.Object (holePrefs, this.transform, holeList));
					spikes.transform.position = new Vector3 (-4, -1.4f, -0.3f);
					// In MIX play the spikes' first child is re-centered before the object rises.
					spikes.transform.GetChild (0).localPosition = new Vector3 (0, 0, 0);
				}
				
				spikes.SetActive (true);
				deltaTime = 0;
			}

			// Outside the tutorial, the next interval is normally 0.2 plus 0.3 to 0.45 seconds,
			// which is 0.5 to 0.65. The shorter 0.43 applies while a burst is running, or when a
			// 16-in-50 roll succeeds and shortBurst is at most score / 10. With a score of 60, for
			// example, a burst starts with 2 to 5 attempts. Every attempt decrements burst, even
			// when nothing spawned.
			if (!GlobalData.isInTutorial) {
				if (burst <= 0 && (UnityEngine.Random.Range (0, 50) <= 15 && shortBurst <= ScoreManager.score / 10) == false) {
					shortBurst = 0;
					minTimeIntervalToActivePin = 0.2f + UnityEngine.Random.Range (0.3f, 0.45f);
				} else {
					shortBurst++;
					minTimeIntervalToActivePin = 0.43f;

					if (burst <= 0)
						burst = UnityEngine.Random.Range (2, ScoreManager.score / 10);
				}
				burst--;

				// MIX play stretches whichever interval was chosen by 1.4, so 0.43 becomes about
				// 0.6.
				if (gPlayMode == FinalGameMode.MIX)
					minTimeIntervalToActivePin *= 1.4f;
			} else {
				// The tutorial always uses a fixed 0.65-second interval.
				minTimeIntervalToActivePin = 0.65f;
			}
		}

		// Every pool is walked every frame, and each active object moves by the same speed times
		// frame time times relSpeed.
		if (isToMove) {
			for (int i = 0; i < pinList.Count; i++) {
				if (pinList [i].activeSelf) {
					pinList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.World);
					// A VANISH pin fades in once it is more than 0.5 past the hammer shadow's x.
					// Before that, inside a zone beginning 2.5 to 3.5 units short of the shadow,
					// it fades out. The zone edge is re-randomized each frame.
					if (GameModeManager.GetFinalMode () == FinalGameMode.VANISH) {
						if (pinList [i].transform.position.x > Hammer.Instance.shadow.transform.position.x + 0.5f) {
							if (inBlink.ContainsKey (pinList [i])) {
								inBlink.Remove (pinList [i]);
							}

							// The pin's color is reset to white and its alpha rises by 0.2 per
							// frame, so a pin at zero alpha is fully visible again after five
							// frames.
							Color col = pinList [i].GetComponent<MeshRenderer> ().material.color;
							pinList [i].GetComponent<MeshRenderer> ().enabled = true;
							col.r = col.b = col.g = 1f;
							col.a += 0.2f;
							if (col.a > 1)
								col.a = 1;
							pinList [i].GetComponent<MeshRenderer> ().material.color = col;
						} else if (pinList [i].transform.localPosition.x > Hammer.Instance.shadow.transform.position.x - UnityEngine.Random.Range(2.5f, 3.5f)) {
							if (!inBlink.ContainsKey (pinList [i])) {
								inBlink.Add (pinList [i], true);
							}

							Color col = pinList [i].GetComponent<MeshRenderer> ().material.color;
							// Alpha falls by 0.1 per frame, so a fully visible pin reaches zero in
							// about ten frames. Its renderer is turned off, and its color written,
							// only while its collider is enabled.
							col.a -= 0.1f;

							if (col.a < 0) {
								col.a = 0;
								if (pinList [i].GetComponent<Collider> ().enabled)
									pinList [i].GetComponent<MeshRenderer> ().enabled = false;
							}

							if (pinList [i].GetComponent<Collider> ().enabled)
								pinList [i].GetComponent<MeshRenderer> ().material.color = col;
						}
					}

					if (gPlayMode == FinalGameMode.MIX) {
						AddRoundPlatform (pinList [i]);
					}

					// Leaving past x = 10 frees a slot in currentPins.
					if (pinList [i].transform.position.x > 10) {
						pinList [i].SetActive (false);
						currentPins--;
					}
				} else if (gPlayMode == FinalGameMode.MIX && listObs.ContainsKey(pinList[i])) {
					listObs.Remove (pinList [i]);
				}
			}

			for (int i = 0; i < bottleList.Count; i++) {
				if (bottleList [i].activeSelf) {
					bottleList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.World);
					if (GameModeManager.GetFinalMode () == FinalGameMode.VANISH) {
						if (bottleList [i].transform.position.x > Hammer.Instance.shadow.transform.position.x + 0.5f) {
							// Bottles fade their first grandchild's materials, and alpha is capped
							// at 0.7176471 whether it is rising or falling.
							if (inBlink.ContainsKey (bottleList [i].transform.GetChild (0).GetChild (0).gameObject)) {
								inBlink.Remove (bottleList [i].transform.GetChild (0).GetChild (0).gameObject);
							}
							foreach (Material mt in bottleList [i].transform.GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().materials) {
								Color col = mt.color;
								col.a += 0.2f;
								bottleList [i].transform.GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().enabled = true;
								if (col.a > 0.7176471f)
									col.a = 0.7176471f;
								mt.color = col;
							}
						} else if (bottleList [i].transform.localPosition.x > Hammer.Instance.shadow.transform.position.x - UnityEngine.Random.Range(2.5f, 3.5f)) {
							if (!inBlink.ContainsKey (bottleList [i].transform.GetChild (0).GetChild (0).gameObject)) {
								inBlink.Add (bottleList [i].transform.GetChild (0).GetChild (0).gameObject, true);
							}
							foreach (Material mt in bottleList [i].transform.GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().materials) {
								Color col = mt.color;
								col.a -= 0.1f;

								if (col.a < 0) {
									col.a = 0.0f;
									bottleList [i].transform.GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().enabled = false;
								}

								if (col.a > 0.7176471f)
									col.a = 0.7176471f;

								mt.color = col;
							}
						}
					}

					if (gPlayMode == FinalGameMode.MIX) {
						AddRoundPlatform (bottleList [i]);
					}

					if (bottleList [i].transform.position.x > 10) {
						bottleList [i].SetActive (false);
						currentPins--;
						if (gPlayMode == FinalGameMode.MIX)
							listObs.Remove (bottleList [i]);
					}
				} else if (gPlayMode == FinalGameMode.MIX && listObs.ContainsKey(bottleList[i])) {
					listObs.Remove (bottleList [i]);
				}
			}

			for (int i = 0; i < bulbList.Count; i++) {
				if (bulbList [i].activeSelf) {
					bulbList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.World);
					if (GameModeManager.GetFinalMode () == FinalGameMode.VANISH) {
						// Bulbs fade their first child: alpha rises by 0.15 and falls by 0.05 per
						// frame, so they vanish about twice as slowly as pins. The cap applies
						// only when fading in.
						if (bulbList [i].transform.position.x > Hammer.Instance.shadow.transform.position.x + 0.5f) {
							if (inBlink.ContainsKey (bulbList [i].transform.GetChild (0).gameObject)) {
								inBlink.Remove (bulbList [i].transform.GetChild (0).gameObject);
							}
							foreach (Material mt in bulbList [i].transform.GetChild (0).GetComponent<MeshRenderer> ().materials) {
								Color col = mt.color;
								col.a += 0.15f;
								bulbList [i].transform.GetChild (0).GetComponent<MeshRenderer> ().enabled = true;
								if (col.a > 0.7176471f)
									col.a = 0.7176471f;
								mt.color = col;
							}
						} else if (bulbList [i].transform.localPosition.x > Hammer.Instance.shadow.transform.position.x - UnityEngine.Random.Range(2.5f, 3.5f)) {
							if (!inBlink.ContainsKey (bulbList [i].transform.GetChild (0).gameObject)) {
								inBlink.Add (bulbList [i].transform.GetChild (0).gameObject, true);
							}
							foreach (Material mt in bulbList [i].transform.GetChild (0).GetComponent<MeshRenderer> ().materials) {
								Color col = mt.color;
								col.a -= 0.05f;

								if (col.a < 0) {
									col.a = 0.0f;
									bulbList [i].transform.GetChild (0).GetComponent<MeshRenderer> ().enabled = false;
								}

								mt.color = col;
							}
						}
					}

					if (gPlayMode == FinalGameMode.MIX) {
						AddRoundPlatform (bulbList [i]);
					}

					if (bulbList [i].transform.position.x > 10) {
						bulbList [i].SetActive (false);
						currentPins--;
						if (gPlayMode == FinalGameMode.MIX)
							listObs.Remove (bulbList [i]);
					}
				} else if (gPlayMode == FinalGameMode.MIX && listObs.ContainsKey(bulbList[i])) {
					listObs.Remove (bulbList [i]);
				}
			}

			// Stars, power-ups, spikes and lives only move and despawn; they take no part in
			// VANISH fading or currentPins.
			for (int i = 0; i < starList.Count; i++) {
				if (starList [i].activeSelf) {
					starList[i].transform.Translate(Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.World);

					if (starList [i].transform.position.x > 10)
						starList[i].SetActive(false);
				}

				// In MIX play AddRoundPlatform runs for every pooled star up to x = 10, active or
				// not, but it does nothing for objects without a listObs entry.
				if (gPlayMode == FinalGameMode.MIX) {
					if (starList [i].transform.position.x > 10) {
						if (gPlayMode == FinalGameMode.MIX && listObs.ContainsKey(starList[i]))
							listObs.Remove (starList [i]);
					} else {
						AddRoundPlatform (starList [i]);
					}
				}
			}

			for (int i = 0; i < spikesList.Count; i++) {
				if (spikesList [i].activeSelf) {
					spikesList[i].transform.Translate(Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.World);

					if (spikesList [i].transform.position.x > 10)
						spikesList[i].SetActive(false);
				}

				if (gPlayMode == FinalGameMode.MIX) {
					// Spikes keep their hole pairing until x = 12 rather than 10.
					if (spikesList [i].transform.position.x > 12) {
						if (gPlayMode == FinalGameMode.MIX && listObs.ContainsKey(spikesList[i]))
							listObs.Remove (spikesList [i]);
					} else {
						AddRoundPlatform (spikesList [i]);
					}
				}
			}

			for (int i = 0; i < pwList.Count; i++) {
				if (pwList [i].activeSelf) {
					pwList[i].transform.Translate(Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.World);

					if (pwList [i].transform.position.x > 10)
						pwList[i].SetActive(false);
				}

				if (gPlayMode == FinalGameMode.MIX) {
					if (pwList [i].transform.position.x > 10) {
						if (gPlayMode == FinalGameMode.MIX && listObs.ContainsKey(pwList[i]))
							listObs.Remove (pwList [i]);
					} else {
						AddRoundPlatform (pwList [i]);
					}
				}
			}

			// Lives follow the same move, despawn and hole rules as stars.
			for (int i = 0; i < lifeList.Count; i++) {
				if (lifeList [i].activeSelf) {
					lifeList[i].transform.Translate(Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.World);

					if (lifeList [i].transform.position.x > 10)
						lifeList[i].SetActive(false);
				}

				if (gPlayMode == FinalGameMode.MIX) {
					if (lifeList [i].transform.position.x > 10) {
						if (gPlayMode == FinalGameMode.MIX && listObs.ContainsKey(lifeList[i]))
							listObs.Remove (lifeList [i]);
					} else {
						AddRoundPlatform (lifeList [i]);
					}
				}
			}
		}
	}
}
