using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The revival offer at every third game over, the rate prompt and the quests.</summary>
public class RevivalRateQuestTests
{
    /// <summary>A start from saved prefs ("key value" pairs of ints), the new-update gift already taken.</summary>
    internal static void StartWith(params object[] prefs)
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid().ToString("N") + ".txt");
        string text = "i\tNEW_UPDATE1.0\t1\n";
        for (int i = 0; i < prefs.Length; i += 2)
        {
            text += "i\t" + prefs[i] + "\t" + prefs[i + 1] + "\n";
        }
        File.WriteAllText(file, text);
        UnityEngine.Random.InitState(9);
        Harness.Start(file);
    }

    internal static bool PopUp(Notification.TYPE type)
    {
        return Notification.Notify.canvas.activeSelf && Notification.Notify.CURRENT_ACTION == type;
    }

    /// <summary>Plays a run without tapping until it is lost.</summary>
    internal static void PlayAndLose()
    {
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(Harness.Until(() => GlobalData.isGameOver, 20));
    }

    /// <summary>Lost runs and home again, a revival offered on the way declined (No).</summary>
    internal static void Lose(int games)
    {
        for (int i = 0; i < games; i++)
        {
            PlayAndLose();
            if (PopUp(Notification.TYPE.REVIVAL) || PopUp(Notification.TYPE.COIN_REVIVAL))
            {
                Harness.Command("click Notification ClosePopUp");
            }
            Assert.True(Harness.Until(() => !GlobalData.isGameOver && !GlobalData.isInGamePlay, 5));
            Host.Run(0.5f);
        }
    }

    /// <summary>Plays until a pin is scored, then loses the third run: its game over offers the revival.</summary>
    private static void ScoreOneAtTheThirdGameOver(Notification.TYPE offer)
    {
        Lose(2);
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(PlayUntil(() => ScoreManager.score == 1));
        Assert.True(Harness.Until(() => PopUp(offer), 20));
    }

    private static string RunScore()
    {
        return Harness.Obj("GamePlayScore").GetComponent<UnityEngine.UI.Text>().text;
    }

    private static bool Under(GameObject item)
    {
        float x = Hammer.Instance.transform.GetChild(1).position.x - item.transform.position.x;
        return item.activeSelf && x > 0.1f && x < 0.45f;
    }

    /// <summary>Plays on, tapping each pin and star under the hammer, until the condition holds.</summary>
    internal static bool PlayUntil(System.Func<bool> condition)
    {
        for (int frame = 0; frame < 3600 && !condition(); frame++)
        {
            PinManager pm = PinManager.Instance;
            if (GlobalData.isInGamePlay && pm.pinList.Concat(pm.starList).Any(Under))
            {
                Harness.Command("tap");
            }
            else
            {
                Host.Frame();
            }
        }
        return condition();
    }

    [Fact]
    public void RevivalByCoinsPlaysOnFromTheSameScoreFor25Stars()
    {
        StartWith("soomla_balance_vc", 50);
        ScoreOneAtTheThirdGameOver(Notification.TYPE.COIN_REVIVAL);

        Harness.Command("click Notification Submit");

        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 5));
        Assert.Equal("1", RunScore());
        Assert.Equal(25, IStore.GetBalance("vc"));
        Assert.Contains("soomla_balance_vc\t25", File.ReadAllText(Harness.Prefs));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ARevivalLetRunOutLeavesTheRevivalButtonWhoseStarTakes25AndPlaysOnFromTheKeptScore()
    {
        StartWith("soomla_balance_vc", 50);
        ScoreOneAtTheThirdGameOver(Notification.TYPE.COIN_REVIVAL);

        // Nothing pressed: the ring runs out after five seconds and closes the popup.
        Host.Run(5.5f);

        Assert.True(Harness.Until(() => Harness.Obj("RevivalButton") != null, 3));
        Assert.True(Harness.Obj("RevivalStar").activeInHierarchy);
        Assert.False(GlobalData.isInGamePlay);
        Assert.Equal(50, IStore.GetBalance("vc"));

        Harness.Command("click Manager RevivalPressed");

        Assert.Null(Harness.Obj("RevivalButton"));
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 2));
        Assert.Equal("1", RunScore());
        Assert.True(Harness.Until(() => ScoreHandler.Instance.star.text == "25", 3));
        Assert.Contains("soomla_balance_vc\t25", File.ReadAllText(Harness.Prefs));
    }

    [Fact]
    public void TheRevivalButtonsVideoPlaysOnFromTheKeptScoreAndThatRunEndsWithTheRevivalVideo()
    {
        StartWith();
        ScoreOneAtTheThirdGameOver(Notification.TYPE.REVIVAL);
        Harness.Command("click Notification ClosePopUp");
        Assert.True(Harness.Until(() => Harness.Obj("RevivalVideo") != null, 3));

        Harness.Command("click Manager RevivalPressed");

        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 2));
        Assert.Equal("1", RunScore());
        string end = Harness.Command("wait 12");
        Assert.False(GlobalData.isInGamePlay);
        Assert.DoesNotContain("Ad: interstitial shown", end);
        Assert.Contains("Ad: rewarded video watched to the end", end);
    }

    /// <summary>
    /// 27 games played in CLASSIC: the third game over here (the 30th) offers the revival, and the
    /// revived run's end (the 31st) passes 30, so DoGameOver opens the rate popup and reloads
    /// GamePlay; the player answers it on the home screen.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RateAfterARevivedRunPassing30IsAnsweredOnTheHomeScreen(bool yes)
    {
        StartWith("soomla_balance_vc", 50, "stat_GamePlayedCLASSIC", 27);
        Lose(2);
        PlayAndLose();
        Assert.True(PopUp(Notification.TYPE.COIN_REVIVAL));
        Harness.Command("click Notification Submit");
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 5));
        Assert.True(Harness.Until(() => PopUp(Notification.TYPE.RATE), 20));

        Harness.Command("wait 3");
        Assert.True(PopUp(Notification.TYPE.RATE));
        Assert.False(GlobalData.isInGamePlay || GlobalData.isGameOver);

        if (yes)
        {
            Harness.Command("click Notification Submit");
            Host.Run(1f);
            Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.ralvetro.hammer" }, Host.OpenedUrls);
            Assert.Equal(1, PlayerPrefs.GetInt(RateApp.REVIEW_KEY));
        }
        else
        {
            Harness.Command("click Notification ClosePopUp");
            Host.Run(1f);
            Assert.False(Notification.Notify.canvas.activeSelf);
            Harness.Command("click Manager PlayIsPressed");
            Assert.Contains("Ad: interstitial shown", Harness.Command("wait 10"));
            Assert.Empty(Host.OpenedUrls);
        }
    }

    /// <summary>
    /// The games-played quest finishes at a fresh player's tenth game over, just before GamePlay
    /// reloads: the popup waits on the home screen, and either way of closing it pays the 20.
    /// </summary>
    [Theory]
    [InlineData("click Notification Submit")]
    [InlineData("back")]
    public void TheTenthGameOversQuestWaitsOnTheHomeScreenAndClosingItPays(string close)
    {
        StartWith();
        Lose(9);
        PlayAndLose();

        Harness.Command("wait 3");
        Assert.Contains("PopUpTitle: \"Quest complete!\"", Harness.Command("show"));
        Assert.False(GlobalData.isInGamePlay || GlobalData.isGameOver);
        Harness.Command(close);
        Harness.Command("back"); // a second quick tap while it closes: the reward counts up once
        Host.Run(0.6f);
        Assert.True(ScoreHandler.Instance.starShadow.gameObject.activeSelf);

        Assert.True(Harness.Until(() => ScoreHandler.Instance.star.text == "20", 3));
        Assert.Contains("soomla_balance_vc\t20", File.ReadAllText(Harness.Prefs));
        Assert.False(Notification.Notify.canvas.activeSelf);
    }

    [Fact]
    public void AFinishedQuestOpensThePopupAndOkPaysTheReward()
    {
        StartWith("quest_StarCollected", 49);
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(PlayUntil(() => PopUp(Notification.TYPE.QUEST_COMPLETE)));
        Assert.Equal(1, IStore.GetBalance("vc"));

        Harness.Command("click Notification Submit");

        Assert.True(Harness.Until(() => IStore.GetBalance("vc") == 21, 2));
        Assert.True(Harness.Obj("QuestRewardParticle").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(QuestService.QUEST_REWARD));
        Assert.Equal(0, PlayerPrefs.GetInt("quest_StarCollected"));
    }
}
