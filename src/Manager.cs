using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using static Notification;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using com.ralvetro.services.Analytics;

public class Manager : MonoBehaviour
{
    public static Manager Instance;

    public delegate void ScoreIncreased();

    public static event ScoreIncreased scoreIncreased;

    public delegate void PlayPressed();

    public static event PlayPressed playPressed;

    public delegate void DiamondCollided();

    public static event DiamondCollided diamondCollided;

    public delegate void BallCollidedWithLevel(string partName = "");

    public static event BallCollidedWithLevel ballCollidedwithLevel;

    public delegate void BallSpeedUpdate(float value);

    public static event BallSpeedUpdate ballSpeedUpdate;

    public delegate void SliderEnabled();

    public static event SliderEnabled sliderEnabled;

    public delegate void GameOver();

    public static event GameOver gameOver;

    public delegate void RubyScoreIncreased();

    public static event RubyScoreIncreased rubyScoreIncreased;

    public delegate void OnPlayerDead();

    public static event OnPlayerDead onPlayerDead;

    public delegate void OnPlayerRevive();

    public bool isGameOver;

    public GameObject homeItems;
    public GameObject menuCanvas;
    public GameObject tutorial;

    public GameObject revivalButton, revivalStar, revivalVideo, questRewardParticle;

    public PlatformManager platformManager;

    public GameObject questButton;

    public GameObject bonusButton;

    public static string currentLevel = "Circle";
    public static string lastPlayedLevel = "Circle";
    public static bool inHome = true;
    public static Color bgColor;
    public static Color levelColor;
    public static Color barColor;
    public static bool timeStop;
    public static bool showInterstitial;
    public static bool wasInGameplay;
    public static bool gameStarted;
    public static bool isToShowRevivalOffer;
    public static bool isPeriodicRevival;
    public static bool showPeriodicRevival;

    //Index of the base current spawned
    public static int currentBaseIndex;

    public static bool fbScoreShare;

    public static bool takeRevival;

    public static bool didShowHousAd;

    public static int currCharacter;

    public static int lastBonusRound;

    private UInt32 timeSpent;

    private void Awake()
    {
        Instance = this;
        currentLevel = SceneManager.GetActiveScene().name;
    }

    private void Start()
    {
#if UNITY_ANDROID
        didShowHousAd = true;
#endif
        Time.timeScale = 1;
        LeanTween.init();
        gameStarted = false;

        if (GlobalData.GamePassed >= lastBonusRound + GlobalData.bonusRoundOfferInterval)
        {
            GlobalData.bonusRoundOffered = true;
            bonusButton.SetActive(true);
        }
        if (PlayerPrefs.GetInt("FirstTimeTutorial") == 2)
        {
            inHome = false;
            PlayerPrefs.SetInt("FirstTimeTutorial", 3);
        }
#if UNITY_ANDROID
        if (PlayerPrefs.GetInt("key_hs" + Stat.GetCurrentGameMode()) > 0)
        {
            ScoreManager.isHighScore = false;
        }
#endif

        if (!takeRevival && !GlobalData.playFromPurchase)
        {
            Instance.DoReset();
        }
        else
        {
            Instance.DoPlay();
            Instance.PlayButtonPressed();
        }

        questButton.SetActive(true);

        if (PlayerPurchaseManager.Instance != null)
        {
            PlayerPurchaseManager.Instance.CheckToShowPlayer();
        }

#if UNITY_ANDROID
        ScoreManager.score -= 1;
        ScoreIncreaseEvent();

        if (PlayerPrefs.GetInt("FirstTimeTutorial") == 1)
        {
            PlayerPrefs.SetInt("FirstTimeTutorial", 2);
            GlobalData.isInTutorial = false;
            GlobalData.backFromTutorial = true;
            PlayButtonPressed();
        }
#endif
        StartCoroutine(ShowHouseAd());
    }

    private IEnumerator ShowHouseAd()
    {
        yield return new WaitForEndOfFrame();

        if (ScoreManager.Instance.UIRubyScore != null)
        {
            ScoreManager.Instance.UIRubyScore.text = "" + IStore.GetBalance("vc");
        }
    }

#if UNITY_ANDROID
    public void PlayButtonPressed()
    {
        if (playPressed != null)
        {
            playPressed();
        }
        if (!isPeriodicRevival && !takeRevival)
        {
            ScoreManager.score = 0;
        }

        isPeriodicRevival = false;

        AnalyticsService.ReportPlayWithCharacter("Char-" + currCharacter);

        if (!GlobalData.isInTutorial)
        {
            Stat.Instance.CountSeconds();
        }

        if (GlobalData.isInTutorial)
        {
            tutorial.SetActive(true);
            ScoreManager.Instance.UIGamePlayScore.gameObject.SetActive(false);
            ScoreManager.Instance.UIRubyScore.gameObject.SetActive(false);
            ScoreManager.Instance.UIRubyScore.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            ScoreManager.Instance.UIGamePlayScore.gameObject.SetActive(true);
            ScoreManager.Instance.UIRubyScore.text = "" + IStore.GetBalance("vc");
        }

        if (!IStore.IsPurchased(".removead") && !GlobalData.isInTutorial && PlayerPrefs.GetInt("FirstTimeTutorial") != 1 && GlobalData.GamePassed == 0)
        {
        }

        GameObject listLeft = HomeItems.Instance.listLeft;
        GameObject listRight = HomeItems.Instance.listRight;
        GameObject settingBar = HomeItems.Instance.settingsBar;
        GameObject characterPanel = HomeItems.Instance.characterPanel;
        GameObject incentivePanel = HomeItems.Instance.incentivePanel;
        GameObject playPanel = HomeItems.Instance.play;
        GameObject titlePanel = HomeItems.Instance.title;
        GameObject goalBar = HomeItems.Instance.goalBar;

        settingBar.SetActive(false);

        if (takeRevival || GlobalData.backFromTutorial || GlobalData.playFromPurchase)
        {
            GlobalData.backFromTutorial = false;
            GlobalData.playFromPurchase = false;
            takeRevival = false;
            listLeft.SetActive(false);
            listRight.SetActive(false);
            characterPanel.SetActive(false);
            incentivePanel.SetActive(false);
            playPanel.SetActive(false);
            goalBar.SetActive(false);
            ScoreHandler.Instance.highScore.gameObject.SetActive(false);
            ScoreHandler.Instance.score.gameObject.SetActive(false);
            titlePanel.SetActive(false);
        }
        else
        {
            currCharacter = PlayerPrefs.GetInt("CURRENT_CHARACTER");

            LeanTween.moveLocal(listLeft, GetRotatedPos(listLeft, -750, -19), 0.3f);
            LeanTween.moveLocal(listRight, GetRotatedPos(listRight, -750, -19), 0.5f);

            LeanTween.moveLocal(characterPanel, GetRotatedPos(characterPanel, -700, -19), 0.3f);
            LeanTween.moveLocal(incentivePanel, GetRotatedPos(incentivePanel, 700, -19), 0.3f);

            LeanTween.moveLocalX(playPanel, 0f, 0.2f);
            LeanTween.scale(playPanel, new Vector3(0f, 0f, 0f), 0.2f);
            LeanTween.scaleY(goalBar, 0f, 0.1f);
            ScoreHandler.Instance.highScore.transform.GetChild(1).gameObject.SetActive(false);
            LeanTween.moveLocalX(ScoreHandler.Instance.highScore.gameObject, -700, 0.25f);
            LeanTween.moveLocalX(ScoreHandler.Instance.score.gameObject, 700, 0.25f);

            LeanTween.scale(titlePanel, new Vector3(0f, 0f, 0f), 0.1f);
        }
        ScoreManager.Instance.UIGamePlayScore.text = ScoreManager.score.ToString();
        PinManager.Instance.lastScore = ScoreManager.score;

        if (GlobalData.isInBonusRound)
        {
            if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
            {
                PlayerPrefs.SetInt("modePrefab", (int)FinalGameMode.SHUFFLE);
                GameModeManager.SetFinalGameMode(FinalGameMode.DEFAULT);
            }
            PinManager.Instance.SetModeSpeed();
        }

        if (GameModeManager.GetFinalMode() == FinalGameMode.MIX || GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
        {
            LeanTween.moveLocalY(PinManager.Instance.platform, -7f, 0.35f).setOnComplete((object success) =>
            {
                if (GameModeManager.GetFinalMode() == FinalGameMode.MIX)
                {
                    PinManager.Instance.platform.SetActive(false);
                }
                else if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
                {
                    platformManager.transform.localPosition = new Vector3(0, 0, 4);
                    LeanTween.moveLocalZ(platformManager.gameObject, 0, 0.3f);
                    platformManager.gameObject.SetActive(true);
                }
            });
        }

        StartCoroutine(InGamePlay());
    }

    private IEnumerator InGamePlay()
    {
        yield return new WaitForSeconds(.05f);
        if (GameModeManager.GetFinalMode() == FinalGameMode.COLOR && !GlobalData.isInBonusRound)
        {
            PinManager.Instance.colorModePopup.SetActive(true);
            LeanTween.moveLocalX(PinManager.Instance.colorModePopup, 0, 0.15f).setDelay(0.05f);
            LeanTween.scale(PinManager.Instance.colorModePopup, new Vector3(1.8f, 1.8f, 1.8f), .25f).setLoopPingPong().setDelay(.2f);
            LeanTween.moveLocalX(PinManager.Instance.colorModePopup, -5, 0.4f).setDelay(1.3f).setEaseInBack();
            PinManager.Instance.colorModePopup.transform.GetChild((int)PinManager.Instance.colorPin).gameObject.SetActive(true);
            yield return new WaitForSeconds(1.2f);
        }
        yield return new WaitForSeconds(.25f);

        Hammer.Instance.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
        {
            Hammer.Instance.transform.localPosition = new Vector3(-.5f, 0f, 0);
        }
        Hammer.Instance.shadow.SetActive(true);
        GlobalData.isInGamePlay = true;
        homeItems.SetActive(false);
        timeSpent = (UInt32)Stat.GetTotalTime().Seconds;
    }
    public static Vector3 GetRotatedPos(GameObject origin, float pos, float angle)
    {
        return RotateWithAngle(origin.transform.localPosition, new Vector3(pos, origin.transform.localPosition.y, origin.transform.localPosition.z), -.33161256f);
    }
    public static Vector3 RotateWithAngle(Vector3 o, Vector3 p, float angle)
    {
        Vector3 v = Vector3.zero;
        v.x = Mathf.Cos(angle) * (p.x - o.x) - Mathf.Sin(angle) * (p.y - o.y) + o.x;
        v.y = Mathf.Sin(angle) * (p.x - o.x) + Mathf.Cos(angle) * (p.y - o.y) + o.y;
        return v;
    }

#endif

    private void MakePause()
    {
#if UNITY_ANDROID
        Instance.DoPause();
#endif
    }
    private void OnEnable()
    {
        gameOver += OnGameOver;
        StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
    }

    private void OnDisable()
    {
        gameOver -= OnGameOver;
        StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }
    private void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded)
    {
        if (ScoreManager.Instance.UIRubyScore != null)
        {
            ScoreManager.Instance.UIRubyScore.text = "" + IStore.GetBalance("vc");
        }
#if UNITY_ANDROID
        if (revivalButton.activeSelf)
        {
            if (revivalStar.activeSelf)
            {
                if (IStore.GetBalance("vc") < 25)
                {
                    revivalStar.SetActive(false);
                    if (AdService.IsVideoAvailable())
                    {
                        revivalVideo.SetActive(true);
                    }
                    else
                    {
                        revivalButton.SetActive(false);
                    }
                }
            }
            else if (revivalVideo.activeSelf)
            {
                if (!AdService.IsVideoAvailable())
                {
                    revivalVideo.SetActive(false);
                    if (IStore.GetBalance("vc") >= 25)
                    {
                        revivalStar.SetActive(true);
                    }
                    else
                    {
                        revivalButton.SetActive(false);
                    }
                }
            }
        }
#endif
    }
    public void DoIncentiveBonus()
    {
        BonusCurrency.Instance.ShowCelebration();
    }
    public void DoVideoBonus()
    {
        AdService.ShowRewardedVideo((bool watched) =>
        {
            if (watched)
            {
                BonusCurrency.Instance.ShowCelebration(25);
            }
        });
    }
    public void PlayIsPressed()
    {
#if UNITY_ANDROID
        Instance.DoPlay();
        Instance.PlayButtonPressed();
#endif
    }
    public void BonusRoundPressed()
    {
        GlobalData.isInBonusRound = true;
        lastBonusRound = GlobalData.GamePassed;
        bonusButton.SetActive(false);
        PlayIsPressed();
    }
    public void RevivalPressed()
    {
        if (revivalStar.activeSelf)
        {
            PurchaseAnim.Instance.TakeCurrency(25);
        }
        else
        {
            showPeriodicRevival = true;
        }
        revivalButton.SetActive(false);
        PlayIsPressed();
    }
    public static void ScoreIncreaseEvent()
    {
        scoreIncreased();
    }
    public static void BallCollidedWithLevelEvent(string partName = "")
    {
        ballCollidedwithLevel(partName);
    }
    public static void BallSpeedUpdateEvent(float value)
    {
        ballSpeedUpdate(value);
    }
    public static void SliderEnabledEvent()
    {
        sliderEnabled();
    }
    public static void GameOverEvent()
    {
        if (gameOver != null) gameOver();
    }
    public static void DiamondCollidedEvent()
    {
        diamondCollided();
    }
    public static void RubyScoreIncreaseEvent()
    {
        rubyScoreIncreased();
    }
    public static void OnPlayerDeadEvent()
    {
        onPlayerDead();
    }
    public static void OnPlayerReviveEvent()
    {
        AdService.IS_IN_REVIVAL = true;
        takeRevival = true;
        Navigation.Instance.LoadLevel("GamePlay");
    }

    private void OnGameOver()
    {

        DoGameOver();
    }

    public void DoExitPressed()
    {
        GlobalData.isInTutorial = false;
        Navigation.Instance.LoadLevel("GamePlay");
    }

    public void DoPause()
    {
        if (!GlobalData.isInPause)
        {
            GlobalData.isInPause = true;
            GlobalData.isInGamePlay = true;

            Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.paused)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)), TYPE.PAUSE);
            Time.timeScale = 0;
        }
    }


    public void OnRetry()
    {
        Navigation.Instance.LoadLevel(lastPlayedLevel);
    }

    public void DoGameOver()
    {
        if (GlobalData.isInTutorial)
        {
            GlobalData.isInTutorial = false;
            GlobalData.tutoButtonPressed = false;
            if (PlayerPrefs.GetInt("FirstTimeTutorial") == 0)
            {
                PlayerPrefs.SetInt("FirstTimeTutorial", 1);
            }
            Navigation.Instance.LoadLevel("GamePlay");
        }
        else if (!GlobalData.isGameOver)
        {
            GlobalData.isInGamePlay = false;
            if (GlobalData.isInBonusRound)
            {
                GlobalData.isInBonusRound = false;
                if (PlayerPrefs.GetInt("modePrefab") == (int)FinalGameMode.SHUFFLE)
                {
                    GameModeManager.SetFinalGameMode((FinalGameMode)PlayerPrefs.GetInt("modePrefab"));
                    PlayerPrefs.SetInt("modePrefab", 0);
                }
                Navigation.Instance.LoadLevel("GamePlay");
                return;
            }
            bool wasInTutorial = GlobalData.isInTutorial;
            if (GlobalData.backFromTutorial)
                GlobalData.isInTutorial = true;
            else
                GlobalData.isInTutorial = false;
            wasInGameplay = true;
            ScoreManager.Instance.SaveHighScore();

#if UNITY_ANDROID
            if (!GlobalData.isInTutorial)
            {
                Stat.SetGamePlayCounts();
            }
#endif
            GlobalData.GamePassed++;
            ScoreManager.SaveLastScore();
            Stat.SetScore();
            Stat.SetRuby();
            IStore.Give("vc", ScoreManager.starScore);
#if UNITY_ANDROID
            if (Stat.Instance != null)
            {
                Stat.Instance.StopCountingSeconds();
            }
            QuestService.SendGameplayEvent();

            if (GameModeManager.GetFinalMode() == FinalGameMode.SHUFFLE)
            {
                QuestService.SendGameplayEventForShuffle();
            }

            if (GameModeManager.GetFinalMode() == FinalGameMode.TIME)
            {
                QuestService.SendSecPassEvent(AdScheme.Instance.GetAdTimeCounter());
            }
#endif
            GlobalData.isGameOver = true;
            if (!wasInTutorial)
            {
                if (!RateApp.isNeedToShow && !AdService.IS_IN_REVIVAL && !fbScoreShare  && !showPeriodicRevival)
                {
                    if (AdScheme.Instance)
                    {
                        AdScheme.Instance.ShowFullScreenAdIfAppropriate();
                    }
                }
                else
                {
                    fbScoreShare = false;
                    AdService.IS_IN_REVIVAL = false;

                    if (!AdService.IS_IN_REVIVAL && RateApp.CheckForReviewApp())
                    {
                    }

                    Navigation.Instance.LoadLevel("GamePlay");
                }
            }
        }
    }
    public void DoResume()
    {
        GlobalData.isInPause = false;
        Time.timeScale = 1;
    }

    public void DoReset()
    {
        GlobalData.isGameOver = false;



        if (showInterstitial)
        {
            showInterstitial = false;
            AdService.ShowInterstitialAd();
        }

        if (showPeriodicRevival)
        {
            showPeriodicRevival = false;
            AdScheme.Instance.ShowVideoAd(VideoType.REVIVAL_OFFER);
        }
#if UNITY_ANDROID
        if (isToShowRevivalOffer)
        {
            AdScheme.Instance.ShowVideoAd(VideoType.REVIVAL_OFFER);
            isToShowRevivalOffer = false;
            isPeriodicRevival = false;
        }
        else if (isPeriodicRevival)
        {
            revivalButton.SetActive(true);
            if (IStore.GetBalance("vc") >= 25)
            {
                revivalStar.SetActive(true);
            }
            else if (!IStore.IsPurchased(".removead") && AdService.IsVideoAvailable())
            {
                revivalVideo.SetActive(true);
            }
            else
            {
                revivalButton.SetActive(false);
            }
        }
#endif
    }
    public void DoPlay()
    {
        GlobalData.isGameOver = false;
        gameStarted = true;
        GlobalData.isInPause = false;
    }

    private IEnumerator DoingRevival()
    {
        yield return null;
    }
}
