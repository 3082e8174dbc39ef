using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issue 7: the revival offer at every third game over, the rate prompt and the quests.</summary>
public class RevivalRateQuestTests
{
    /// <summary>A start from saved prefs ("key value" pairs of ints), the new-update gift already taken.</summary>
    internal static void StartWith(params object[] prefs)
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-h9-" + System.Guid.NewGuid().ToString("N") + ".txt");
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

    /// <summary>Two lost runs and home again; the next game over is the third.</summary>
    internal static void LoseTwice()
    {
        for (int i = 0; i < 2; i++)
        {
            PlayAndLose();
            Assert.True(Harness.Until(() => !GlobalData.isGameOver && !GlobalData.isInGamePlay, 5));
            Host.Run(0.5f);
        }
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
        LoseTwice();
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(PlayUntil(() => ScoreManager.score == 1));
        Assert.True(Harness.Until(() => PopUp(Notification.TYPE.COIN_REVIVAL), 20));

        Harness.Command("click Notification Submit");

        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 5));
        Assert.Equal("1", Harness.Obj("GamePlayScore").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(25, IStore.GetBalance("vc"));
        Assert.Contains("soomla_balance_vc\t25", File.ReadAllText(Harness.Prefs));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RevivalLetRunOutGoesHomeWithTheRevivalButton()
    {
        StartWith("soomla_balance_vc", 50);
        LoseTwice();
        PlayAndLose();
        Assert.True(Harness.Until(() => PopUp(Notification.TYPE.COIN_REVIVAL), 2));

        // Nothing pressed: the ring runs out after five seconds and closes the popup.
        Host.Run(5.5f);

        Assert.True(Harness.Until(() => Harness.Obj("RevivalButton") != null, 3));
        Assert.True(Harness.Obj("RevivalStar").activeInHierarchy);
        Assert.False(GlobalData.isInGamePlay);
        Assert.Equal(50, IStore.GetBalance("vc"));
    }

    [Fact]
    public void RateIsOfferedAfter30GamesAndYesOpensTheStoreOnce()
    {
        StartWith("soomla_balance_vc", 50, "stat_GamePlayedCLASSIC", 27);
        LoseTwice();
        PlayAndLose();
        Assert.True(Harness.Until(() => PopUp(Notification.TYPE.COIN_REVIVAL), 2));
        Harness.Command("click Notification Submit");
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 5));

        // The revived run's game over, the 31st in CLASSIC, reaches CheckForReviewApp.
        Assert.True(Harness.Until(() => PopUp(Notification.TYPE.RATE), 20));
        Harness.Command("click Notification Submit");
        Host.Run(2f);

        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.ralvetro.hammer" }, Host.OpenedUrls);
        Assert.Equal(1, PlayerPrefs.GetInt(RateApp.REVIEW_KEY));
        Assert.False(RateApp.CheckForReviewApp());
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
