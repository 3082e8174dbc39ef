/*
 * Drives whole CLASSIC rounds from the home screen. Play boots a fresh game, seeds Random after
 * the boot, presses Play and hands over to Keep, which steps frames and taps whenever Approaching
 * finds a standing item in the window before the hammer. Pins are always tapped; each test's
 * predicate decides the other items. Tests then read score, stars, prefs and the printed screen
 * state. BackHome tells that a game over reloaded the scene by waiting for Manager.Instance to
 * stop being the round's instance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A round of CLASSIC from the home screen: Play, then a player who taps when what they want is
/// about to pass under the hammer, until the round ends and the home screen is back.
/// </summary>
public class ClassicRoundTests
{
    private static int Layer(string name)
    {
        return LayerMask.NameToLayer(name);
    }

    /// <summary>The standing lane item (not yet hit) just short of the hammer's hit box, if any.</summary>
    private static GameObject Approaching()
    {
        PinManager lane = PinManager.Instance;
        // Child 1 of the hammer is the hit box whose x both Approaching and Clear measure from.
        float x = Hammer.Instance.transform.GetChild(1).position.x;
        // An item counts when it lies 0.1 to 0.45 units left of the hit box. With the hit box at x
        // 1.5, an item at 1.2 (gap 0.3) is returned, while one at 1.45 (gap 0.05) is too close.
        // Inactive items and items with a disabled collider are skipped.
        return lane.pinList.Concat(lane.starList).Concat(lane.spikesList).Concat(lane.pwList).Concat(lane.lifeList)
            .FirstOrDefault(g => g.activeSelf && g.GetComponent<Collider>().enabled && x - g.transform.position.x > 0.1f && x - g.transform.position.x < 0.45f);
    }

    /// <summary>Nothing standing near the hammer and the swing over: a tap now hits nothing.</summary>
    private static bool Clear()
    {
        PinManager lane = PinManager.Instance;
        float x = Hammer.Instance.transform.GetChild(1).position.x;
        // Clear needs the hit box back at GamePlayScene.HitBoxUp and no live item within 1.5 units
        // on either side, so a tap made now is a miss.
        return Hammer.Instance.transform.GetChild(1).localPosition == GamePlayScene.HitBoxUp
            && !lane.pinList.Concat(lane.starList).Concat(lane.spikesList).Concat(lane.pwList).Concat(lane.lifeList)
                .Any(g => g.activeSelf && g.GetComponent<Collider>().enabled && Math.Abs(x - g.transform.position.x) < 1.5f);
    }

    /// <summary>Starts with the given seed and presses Play; taps on every pin and on what tapOn names, until done.</summary>
    private static void Play(int seed, Func<GameObject, bool> tapOn, Func<bool> done, float seconds = 60f)
    {
        Harness.Start();
        UnityEngine.Random.InitState(seed);
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 1f));
        Keep(tapOn, done, seconds);
    }

    private static void Keep(Func<GameObject, bool> tapOn, Func<bool> done, float seconds = 60f)
    {
        // Each pass adds one FrameStep whether it tapped or ran a frame, so seconds bounds the
        // number of passes rather than measured game time.
        for (float t = 0; t < seconds && !done(); t += Host.FrameStep)
        {
            GameObject next = Approaching();
            // Pins are tapped whatever tapOn says, which keeps the round alive while the test
            // waits for its own item.
            if (next != null && (next.layer == Layer("Pin") || tapOn(next)))
            {
                Harness.Command("tap");
            }
            else
            {
                Host.Frame();
            }
        }
        // Fails the test when done never held within the allotted passes.
        Assert.True(done());
    }

    /// <summary>Runs until the game over has loaded GamePlay again and the home screen started.</summary>
    private static string BackHome(Manager round)
    {
        Assert.True(Harness.Until(() => Manager.Instance != round, 5f));
        // The extra frame lets the home screen start before "show" prints it.
        Host.Frame();
        return Harness.Command("show");
    }

    [Fact]
    public void PlayThenATapOnAPinScoresIt()
    {
        // isInGamePlay already holds after Play, so Keep returns at once and the test waits for an
        // item itself.
        Play(1, g => false, () => GlobalData.isInGamePlay);
        Assert.False(Manager.Instance.homeItems.activeSelf);
        Assert.True(Harness.Until(() => Approaching() != null, 2f));
        GameObject pin = Approaching();

        Harness.Command("tap");
        Host.Run(0.1f);

        Assert.Equal(1, ScoreManager.score);
        Assert.True(pin.transform.position.y < 0f);
        Assert.Contains("GamePlayScore: \"1\"", Harness.Command("show"));
        Assert.True(SoundManager.Instance.scoreCollect.isPlaying);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATapOnAStarGivesOneStar()
    {
        Play(2, g => g.layer == Layer("Star"), () => IStore.GetBalance("vc") > 0);

        Assert.Equal(1, IStore.GetBalance("vc"));
        Assert.Contains("RubyScore: \"1\"", Harness.Command("show"));
        Assert.Equal(1, PlayerPrefs.GetInt("quest_StarCollected"));
    }

    [Fact]
    public void AMissEndsTheRoundAndTheBestScoreIsShownHomeAndOnTheNextStart()
    {
        // Pins are tapped until the score is 2; the round then waits for Clear so that the next
        // tap misses.
        Play(3, g => false, () => ScoreManager.score == 2);
        Manager round = Manager.Instance;
        Vector3 rest = Camera.main.transform.position;
        Assert.True(Harness.Until(Clear, 2f));

        Harness.Command("tap");
        Assert.True(Harness.Until(() => Camera.main.transform.position != rest, 0.5f));
        // The game-over output, including the analytics lines, is printed during these 2.5
        // seconds.
        string over = Harness.Command("wait 2.5");
        string home = Harness.Command("show");

        Assert.True(Manager.Instance != round);
        Assert.Contains("Analytics: score 2", over);
        Assert.Contains("player expertise 2", over);

        Assert.Contains("BestScore: \"2\"", home);
        Assert.Contains("LastScore: \"2\"", home);
        Assert.Equal(2, PlayerPrefs.GetInt("key_hsCLASSIC"));
        Assert.Equal(1, PlayerPrefs.GetInt("stat_GamePlayedCLASSIC"));
        Assert.Equal(2, PlayerPrefs.GetInt("stat_TotalScoreCLASSIC"));
        Assert.Equal(1, PlayerPrefs.GetInt("quest_GamePlayed"));

        // A second start on the same prefs file shows that the best score was saved.
        Harness.Start(Harness.Prefs);
        Assert.Contains("BestScore: \"2\"", Harness.Command("show"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATapOnSpikesEndsTheRound()
    {
        Play(4, g => g.layer == Layer("Spikes"), () => !PinManager.Instance.canProduce);
        Manager round = Manager.Instance;

        Assert.True(PinManager.Instance.bombExplosion.activeSelf);
        BackHome(round);
        Assert.Equal(1, PlayerPrefs.GetInt("stat_GamePlayedCLASSIC"));
    }

    [Fact]
    public void APinReachingEndUntouchedEndsTheRound()
    {
        // Keep stops after the first scored pin, so the next pin passes untouched.
        Play(5, g => false, () => ScoreManager.score == 1);
        Manager round = Manager.Instance;

        string home = BackHome(round);

        Assert.Contains("LastScore: \"1\"", home);
        Assert.Equal(1, PlayerPrefs.GetInt("stat_GamePlayedCLASSIC"));
    }

    [Fact]
    public void ALifeTakenRevivesTheRunAfterAMiss()
    {
        Play(6, g => g.layer == Layer("Life"), () => PinManager.Instance.lifeFound);
        Manager round = Manager.Instance;
        int score = ScoreManager.score;
        Assert.True(Harness.Until(Clear, 2f));

        Harness.Command("tap");
        // canProduce going false and then true again within 4 seconds is the revival; the same
        // Manager and an unchanged score show that the round went on.
        Assert.True(Harness.Until(() => !PinManager.Instance.canProduce, 0.5f));
        Assert.True(Harness.Until(() => PinManager.Instance.canProduce, 4f));

        Assert.True(Manager.Instance == round);
        Assert.False(GlobalData.isGameOver);
        Assert.False(PinManager.Instance.lifeFound);
        Assert.All(PinManager.Instance.pinList, p => Assert.False(p.activeSelf));
        Assert.Equal(score, ScoreManager.score);
        // Tapping everything until one more point shows that scoring resumes after the revival.
        Keep(g => true, () => ScoreManager.score == score + 1, 5f);
    }

    [Fact]
    public void SpikesShakeTheCameraAndTheRunRevivedByALifeHasItBackAtRest()
    {
        // Seed 6 again, so a life is taken first, and the hit on the spikes is then survived.
        Play(6, g => g.layer == Layer("Life"), () => PinManager.Instance.lifeFound);
        string rest = Harness.Command("show MainCamera");
        Assert.Contains("position (0.00, 5.00, -7.00) local (0.00, 0.00, 0.00)", rest);

        Keep(g => g.layer == Layer("Spikes"), () => !PinManager.Instance.canProduce, 30f);
        Assert.True(Harness.Until(() => Harness.Command("show MainCamera") != rest, 0.2f));
        Assert.True(Harness.Until(() => PinManager.Instance.canProduce, 4f));

        Assert.False(GlobalData.isGameOver);
        Assert.Equal(rest, Harness.Command("show MainCamera"));
    }

    [Fact]
    public void APowerupSlowsTimeUntilResetBringsItBack()
    {
        Play(7, g => g.layer == Layer("Powerup"), () => Time.timeScale < 1f);
        Manager round = Manager.Instance;

        Assert.Equal(0.7f, Time.timeScale);
        // The slowdown eases back: first above 0.7 while still under 1, then up to 1 within one
        // more second.
        Keep(g => false, () => Time.timeScale > 0.7f, 4f);
        Assert.True(Time.timeScale < 1f);
        Keep(g => false, () => Time.timeScale >= 1f, 1f);
        Assert.True(Manager.Instance == round && PinManager.Instance.canProduce);
    }
}
