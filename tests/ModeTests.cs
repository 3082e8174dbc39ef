/*
 * Plays each mode of the MODES scene as a player would and checks it through PinManager's lists of
 * pins, bottles, bulbs and stars. Choose loads MODES, selects the mode, starts play, checks the
 * caption on the lane and waits for the run to be on. Near picks an item passing close to an x,
 * and Hit waits for one, taps and lets the swing land, returning that item for later checks. Over
 * treats a positive GlobalData.GamePassed as the end of the run. The last test starts from saved
 * prefs through RevivalRateQuestTests.StartWith rather than through the MODES scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The modes of the MODES scene, each chosen there as the player does and played on the lane, and
/// the bonus round.
/// </summary>
public class ModeTests
{
    /// <summary>
    /// A property, so each read follows the current PinManager after a scene load.
    /// </summary>
    private static PinManager Pins { get { return PinManager.Instance; } }

    /// <summary>Chooses the mode on the MODES scene and plays it under its name.</summary>
    private static void Choose(string mode, string caption)
    {
        Harness.Start();
        Harness.Command("click Navigation LoadLevel MODES");
        Assert.True(Harness.Until(() => Harness.Find<ModePage>() != null));
        Harness.Command("click ModePage SetMode " + mode);
        // The chosen mode's background must now be the page's selected sprite, which shows SetMode
        // marked it.
        Assert.Equal(Harness.Find<ModePage>().selected, Harness.Obj(mode).GetComponent<ModeType>().bg.sprite);
        Harness.Command("click ModePage StartPlay");
        Assert.True(Harness.Until(() => Harness.Find<Manager>() != null));
        Host.Run(0.5f);
        // Caption and mode name can differ: MIX shows WHACK.
        Assert.Equal(caption, Pins.modeName.text);
        // StartPlay starts the run itself (GlobalData.playFromPurchase).
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay));
    }

    /// <summary>An active, not yet struck item of the lists that is about to pass under x.</summary>
    private static GameObject Near(IEnumerable<GameObject> items, float x)
    {
        // Returns the first item in list order that is active in the hierarchy, has its collider
        // enabled and lies within 0.2 of x, or null when none does.
        return items.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Collider>().enabled
            && Mathf.Abs(g.transform.position.x - x) < 0.2f);
    }

    /// <summary>Waits for such an item, taps and lets the swing land; the item it swung at.</summary>
    private static GameObject Hit(IEnumerable<GameObject> items, float x = 1.15f)
    {
        GameObject item = null;
        // item is assigned inside the lambda, so after the wait it holds what Near found; the
        // limit is 20 seconds.
        Assert.True(Harness.Until(() => (item = Near(items, x)) != null, 20f));
        Harness.Command("tap");
        // A tenth of a second lets the swing land before the caller checks its effect.
        Host.Run(0.1f);
        return item;
    }

    private static bool Over()
    {
        // Relies on the run starting from GamePassed 0, as after Choose; the bonus-round test sets
        // it by hand.
        return GlobalData.GamePassed > 0;
    }

    [Fact]
    public void MixRaisesBottlesFromTheirHolesAndAHitBreaksOne()
    {
        Choose("MIX", "WHACK");
        GameObject first = null;
        Assert.True(Harness.Until(() => (first = Pins.bottleList.FirstOrDefault(b => b.activeSelf)) != null));
        // A raised bottle starts at y -1.4 with its hole, its listObs entry, shown.
        Assert.Equal(-1.4f, first.transform.position.y, 2);
        Assert.True(Pins.listObs[first].activeSelf);

        GameObject bottle = Hit(Pins.bottleList);

        // After the hit it stands at about 0.6, still over its hole, with child 1 shown in place
        // of child 0.
        Assert.Equal(0.6f, bottle.transform.position.y, 1);
        Assert.Equal(bottle.transform.position.x, Pins.listObs[bottle].transform.position.x, 2);
        Assert.True(bottle.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(bottle.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, ScoreManager.score);
        // MIX has no platform and sends no bulbs or pins.
        Assert.False(Pins.platform.activeSelf);
        Assert.DoesNotContain(Pins.bulbList.Concat(Pins.pinList), g => g.activeSelf);
    }

    [Fact]
    public void TimeDrainsTheBarAPointAddsTimeAndTimeUpEndsTheRun()
    {
        Choose("TIME", "TIME");
        Image bar = Pins.timeBar;
        float start = Pins.timeRemain;
        Host.Run(1.5f);
        Assert.True(bar.gameObject.activeInHierarchy);
        Assert.True(Pins.timeRemain < start);
        // The fill is 0.05 of the time left, so 20 seconds fill the bar; 17 seconds left gives
        // 0.85.
        Assert.Equal(Pins.timeRemain * 0.05f, bar.fillAmount, 3);

        Assert.True(Harness.Until(() => Near(Pins.pinList, 1.15f) != null));
        float before = Pins.timeRemain;
        Harness.Command("tap");
        Host.Run(0.1f);
        Assert.Equal(1, ScoreManager.score);
        // A scored pin must add more than half a second to the clock.
        Assert.True(Pins.timeRemain > before + 0.5f);

        // Pins pass the End untouched: only the clock ends the run.
        Assert.True(Harness.Until(() => Harness.Command("show").Contains("PopUpTitle: \"TIME UP!\""), 15f));
        // Just after TIME UP shows, the run is not yet counted as over; it must be within five
        // seconds.
        Assert.False(Over());
        Assert.True(Harness.Until(Over, 5f));
    }

    [Fact]
    public void VanishHidesAPinBeforeTheHammerAndShowsItAgainPastIt()
    {
        Choose("VANISH", "VANISH");
        GameObject pin = Hit(Pins.pinList);
        // Taken right after the hit, as the point the pin has to pass before it shows again.
        float shadow = Hammer.Instance.shadow.transform.position.x;

        Assert.Equal(1, ScoreManager.score);
        // The struck pin is hidden and held in inBlink until it is half a unit past the shadow,
        // then shown fully opaque and dropped from inBlink.
        Assert.False(pin.GetComponent<MeshRenderer>().enabled);
        Assert.Contains(pin, Pins.inBlink.Keys);
        Assert.True(Harness.Until(() => pin.transform.position.x > shadow + 0.5f));
        Host.Run(0.1f);
        Assert.True(pin.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(1f, pin.GetComponent<MeshRenderer>().material.color.a, 3);
        Assert.DoesNotContain(pin, Pins.inBlink.Keys);
    }

    [Theory]
    [InlineData("BOTTLE")]
    [InlineData("BULB")]
    public void BottleAndBulbModesSendOnlyTheirItem(string mode)
    {
        Choose(mode, mode);
        List<GameObject> wanted = mode == "BOTTLE" ? Pins.bottleList : Pins.bulbList;
        List<GameObject> other = mode == "BOTTLE" ? Pins.bulbList : Pins.bottleList;

        GameObject item = Hit(wanted);
        // A second hit on the same kind brings the score to 2.
        Hit(wanted);

        Assert.Equal(2, ScoreManager.score);
        Assert.True(item.transform.GetChild(1).gameObject.activeSelf);
        // The other item's list and the pins stay inactive.
        Assert.DoesNotContain(other.Concat(Pins.pinList), g => g.activeSelf);
    }

    [Fact]
    public void ColourScoresOnlyTheRoundsColourAndOnlyThatColourEndsTheRun()
    {
        Choose("COLOR", "COLOR");
        string colour = Pins.colorPin.ToString();
        Transform popup = Pins.colorModePopup.transform;
        Assert.True(popup.gameObject.activeSelf);
        // Only the popup child named after the round's colour is active; pins are matched to the
        // colour by name as well.
        Assert.Equal(new[] { colour }, popup.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));

        // Hit the round's colour as it comes; let another colour run past the End.
        bool otherPassed = false;
        Assert.True(Harness.Until(() =>
        {
            if (Near(Pins.pinList.Where(p => p.name == colour), 1.15f) != null)
            {
                Harness.Command("tap");
                Host.Run(0.1f);
            }
            // A pin of another colour beyond x 6 is taken as having run past the End.
            otherPassed |= Pins.pinList.Any(p => p.activeSelf && p.name != colour && p.transform.position.x > 6f);
            // The loop stops at the first such pin or at a lost run; Over must still be false
            // then, so another colour did not end the run.
            return otherPassed || Over();
        }, 40f));
        Assert.False(Over());
        Assert.True(ScoreManager.score >= 1);

        // Untouched, the next pin of the colour reaches the End and ends the run.
        Assert.True(Harness.Until(Over, 20f));
    }

    [Fact]
    public void ShuffleCountsHitsOnThePrimePlatformThenBringsTheNext()
    {
        Choose("SHUFFLE", "SHUFFLE");
        Assert.True(Harness.Until(() => PlatformManager.Instance != null));
        Host.Run(0.1f);
        PlatformManager platforms = PlatformManager.Instance;
        // The first platform is the prime one; its pinToCheck is the score expected before it is
        // replaced.
        HorizontalItemList prime = platforms.platforms[0];
        int toHit = prime.pinToCheck;
        float hammer = Hammer.Instance.transform.position.x;

        Assert.True(Harness.Until(() =>
        {
            // Taps when a pin of the prime platform's SinglePlatforms is within 0.2 of the
            // hammer's x.
            if (Near(prime.GetComponentsInChildren<SinglePlatform>().Select(p => p.pin), hammer) != null)
            {
                Harness.Command("tap");
                Host.Run(0.1f);
            }
            // Done once another platform is first, or if the run is lost.
            return platforms.platforms[0] != prime || Over();
        }, 40f));

        Assert.False(Over());
        // The hit count matched pinToCheck, the old platform lost its prime flag and the new first
        // platform is prime and can produce.
        Assert.Equal(toHit, ScoreManager.score);
        Assert.False(prime.isPrime);
        Assert.True(platforms.platforms[0].isPrime && platforms.platforms[0].canProduce);
    }

    [Fact]
    public void BonusRoundAfterTenGamesPlaysStarsAgainstTheClockThenShuffleAgain()
    {
        Choose("SHUFFLE", "SHUFFLE");
        // Nine games played earlier in this session; the tenth ends on a missed swing.
        GlobalData.GamePassed = 9;
        Assert.Null(Harness.Obj("BonusButton"));
        // With nothing under the hammer the tap misses, ending the tenth game, after which the
        // bonus button appears.
        Harness.Command("tap");
        Assert.True(Harness.Until(() => Harness.Obj("BonusButton") != null, 20f));

        // The bonus round shows the time bar, sends only stars, and each star hit adds 1 to vc.
        Harness.Command("click Manager BonusRoundPressed");
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay));
        Host.Run(0.1f);
        Assert.Null(Harness.Obj("BonusButton"));
        Assert.True(Pins.timeBar.gameObject.activeInHierarchy);
        int balance = IStore.GetBalance("vc");
        Hit(Pins.starList);
        Assert.Equal(balance + 1, IStore.GetBalance("vc"));
        Assert.DoesNotContain(Pins.pinList.Concat(Pins.bottleList).Concat(Pins.bulbList), g => g.activeSelf);

        // Kept to notice when the round ends and GamePlay is loaded again.
        Manager round = Harness.Find<Manager>();
        Assert.True(Harness.Until(() => !GlobalData.isInBonusRound && Harness.Find<Manager>() != round, 20f));
        Host.Run(0.5f);
        // Afterwards the saved mode is still SHUFFLE, GamePassed is still 10 and no bonus button
        // shows.
        Assert.Equal(FinalGameMode.SHUFFLE, GameModeManager.GetFinalMode());
        Assert.Equal(10, GlobalData.GamePassed);
        Assert.Null(Harness.Obj("BonusButton"));
        Assert.Equal("SHUFFLE", Pins.modeName.text);
    }

    /// <summary>
    /// A player who chose COLOR (FinalGameMode 6) starts with a start flag set: the first screen
    /// already shows the flag's mode and the lane has its speed (GameModeManager starts first).
    /// </summary>
    [Theory]
    [InlineData(1, 0, FinalGameMode.MIX, "WHACK")]
    [InlineData(0, 1, FinalGameMode.TIME, "TIME")]
    public void StartFlagsPickMixOrTimeForTheFirstScreen(int playMode, int endMode, FinalGameMode expected, string caption)
    {
        // StartWith saves each key with the int that follows it; MODE_SET 1 with PLAY_MODE or
        // END_MODE set chooses the first screen's mode over the saved COLOR.
        RevivalRateQuestTests.StartWith(GameModeManager.FINAL_GAME_MODE, (int)FinalGameMode.COLOR, "MODE_SET", 1, GameModeManager.PLAY_MODE, playMode, GameModeManager.END_MODE, endMode);

        Assert.Equal(expected, GameModeManager.GetFinalMode());
        Assert.Contains("ModeName: \"" + caption + "\"", Harness.Command("show"));
        // MIX runs at the fixed whack speed, TIME at the speed for score 0.
        float speed = expected == FinalGameMode.MIX ? PinManager.MOVE_SPEED_WHACK : Pins.GetSpeedWithScore(0);
        Assert.Equal(speed, Pins.moveSpeed);
        // Both flags are cleared once used, so their sum reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt(GameModeManager.PLAY_MODE) + PlayerPrefs.GetInt(GameModeManager.END_MODE));
        Assert.Empty(Host.Exceptions);
    }
}
