/*
 * Drives the game through Harness commands and checks the home screen and in-game menus by what is
 * shown, what is saved in prefs and the currency balance. Most tests begin with Harness.Start(), a
 * start in which the new-update popup is open. Harness.Start(Harness.Prefs) restarts from the
 * prefs the previous start saved, which is how the once-a-version gift, the daily offer and the
 * audio settings are checked across launches. The first back key after Harness.Start() closes the
 * new-update popup, so tests that need the bare home screen send it first. PlayAndPause reaches
 * the pause popup from the home screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The home screen and the in-game menus: the new-update gift, the bonus currency, settings, the
/// shared popup, pause, the back key, scene changes, sound and music.
/// </summary>
public class HomeScreenTests
{
    /// <summary>
    /// A property rather than a cached field, so each read follows Notification.Notify after a
    /// restart or a scene load.
    /// </summary>
    private static Notification Popup { get { return Notification.Notify; } }

    /// <summary>
    /// The star counter's text, not the store balance; the tests wait on it with Harness.Until
    /// instead of reading it right after a payment.
    /// </summary>
    private static string Balance { get { return ScoreHandler.Instance.star.text; } }

    /// <summary>Play from the home screen, then the back key once the run is on: the pause popup.</summary>
    private static void PlayAndPause()
    {
        // Seeds Unity's random generator so the run that follows starts the same way every time.
        UnityEngine.Random.InitState(1);
        Harness.Command("click Manager PlayIsPressed");
        // The back key is sent only once GlobalData.isInGamePlay is set; on the home screen the
        // same key would close a popup or open the quit prompt instead of pausing.
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 1f));
        Harness.Command("back");
    }

    /// <summary>
    /// Closing the gift popup pays 50 and plays the reward particle; a restart from the saved prefs
    /// neither reopens the popup nor pays again, so the balance stays 50.
    /// </summary>
    [Fact]
    public void NewUpdateGiftPaysOnCloseOnceAVersion()
    {
        Harness.Start();
        Assert.True(NewUpdate.isNotificationPopUpOpen);
        Harness.Command("back");
        Assert.True(Harness.Until(() => Balance == "50" && ScoreHandler.Instance.star.gameObject.activeSelf));
        Assert.True(Manager.Instance.questRewardParticle.activeSelf);
        Assert.False(Harness.Obj("Components") != null);

        // Restarting from Harness.Prefs keeps what the first start saved, including that this
        // version's gift was taken.
        Harness.Start(Harness.Prefs);
        Assert.False(NewUpdate.isNotificationPopUpOpen);
        Assert.Equal("50", Balance);
    }

    /// <summary>A daily offer time as BonusCurrency.SaveCurrentTime writes it, hours ago.</summary>
    private static string OfferTime(int hoursAgo)
    {
        // The parts are written unpadded and joined by underscores, so a time of 9:05:03 ends in
        // "_9_5_3"; the string must take the form the summary names to be read back.
        DateTime t = DateTime.Now.AddHours(-hoursAgo);
        return t.Year + "_" + t.Month + "_" + t.Day + "_" + t.Hour + "_" + t.Minute + "_" + t.Second;
    }

    /// <summary>
    /// The first bonus brings the shown balance to 80; a restart offers the video instead; an offer
    /// time seven hours old brings the free bonus back, and it then adds 25 to reach 105.
    /// </summary>
    [Fact]
    public void BonusPaysOnceAndRestartsTheDailyOffer()
    {
        Harness.Start();
        BonusCurrency bonus = BonusCurrency.Instance;
        Assert.True(bonus.freeButton.activeSelf);
        Harness.Command("click Manager DoIncentiveBonus");
        Assert.True(Harness.Until(() => Balance == "80", 3f));
        Assert.True(bonus.successButton80.activeSelf);

        Harness.Start(Harness.Prefs);
        Assert.False(BonusCurrency.Instance.freeButton.activeSelf);
        Assert.True(BonusCurrency.Instance.watchAdButton.activeSelf);

        // Seven hours back: old enough for the free button to show again on the next start.
        PlayerPrefs.SetString(BonusCurrency.DAILY_OFFER_TIME, OfferTime(7));
        // With FB_LIKED saved as 1, the like button's image is drawn at alpha 100/255 while the
        // share button's stays at 1.
        PlayerPrefs.SetInt(BonusCurrency.FB_LIKED, 1);
        Harness.Start(Harness.Prefs);
        bonus = BonusCurrency.Instance;
        Assert.True(bonus.freeButton.activeSelf);
        Assert.Equal(100f / 255f, bonus.likeButton.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().color.a, 3);
        Assert.Equal(1f, bonus.shareButton.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().color.a);
        Harness.Command("click Manager DoIncentiveBonus");
        Assert.True(Harness.Until(() => Balance == "105", 3f));
        Assert.True(bonus.successButton.activeSelf);

        // Taken a second time, the free bonus is again hidden on the next start, as after the
        // first.
        Harness.Start(Harness.Prefs);
        Assert.False(BonusCurrency.Instance.freeButton.activeSelf);
    }

    /// <summary>
    /// After the first bonus, an offer time only an hour old shows the video button; the video adds
    /// 25 (80 to 105), and unlike the free bonus it must leave the saved offer time as it was.
    /// </summary>
    [Fact]
    public void AfterTheFirstBonusTheVideoBonusPays25AndLeavesTheDailyOfferTime()
    {
        Harness.Start();
        Harness.Command("click Manager DoIncentiveBonus");
        Assert.True(Harness.Until(() => Balance == "80", 3f));
        string offer = OfferTime(1);
        PlayerPrefs.SetString(BonusCurrency.DAILY_OFFER_TIME, offer);
        Harness.Start(Harness.Prefs);
        BonusCurrency bonus = BonusCurrency.Instance;
        Assert.True(bonus.watchAdButton.activeSelf);

        // Harness.Command returns what the command printed; the video counts only if the ad line
        // reports it watched to the end.
        Assert.Contains("Ad: rewarded video watched to the end", Harness.Command("click Manager DoVideoBonus"));

        Assert.True(Harness.Until(() => Balance == "105", 3f));
        // Both the counter text and the store balance under id vc are checked, so a counter that
        // only changed on screen would not pass.
        Assert.Equal(105, IStore.GetBalance("vc"));
        Assert.True(bonus.successButton.activeSelf && !bonus.watchAdButton.activeSelf);
        Assert.Equal(offer, PlayerPrefs.GetString(BonusCurrency.DAILY_OFFER_TIME));
    }

    [Fact]
    public void SettingsButtonSlidesThePanelAndBackClosesItFirst()
    {
        // Closes the gift popup so the settings button is reachable.
        Harness.Start();
        Harness.Command("back");
        Transform panel = BonusCurrency.Instance.settingsOption;
        Harness.Command("click ListButton ValueChange");
        // The panel rests near x 200 when closed and slides to near x 0 when opened; both waits
        // allow one unit of error.
        Assert.True(Harness.Until(() => Math.Abs(panel.localPosition.x) < 1f, 1f));
        // With the panel open, back must close the panel, clear ListButton.val and leave the popup
        // canvas shut, so the key did not go on to the quit prompt.
        Harness.Command("back");
        Assert.True(Harness.Until(() => Math.Abs(panel.localPosition.x - 200f) < 1f, 1.5f));
        Assert.False(ListButton.Instance.val);
        Assert.False(Popup.canvas.activeSelf);
    }

    [Fact]
    public void EveryPopUpTypeShowsItsOwnImageAndButtons()
    {
        Harness.Start();
        // The three arrays are parallel: entry i of images and buttons belongs to opened[i].
        Notification.TYPE[] opened = { Notification.TYPE.SUCCESS, Notification.TYPE.ERROR, Notification.TYPE.QUEST_COMPLETE, Notification.TYPE.TIME_UP,
            Notification.TYPE.REVIVAL, Notification.TYPE.COIN_REVIVAL, Notification.TYPE.RATE, Notification.TYPE.EXIT, Notification.TYPE.PAUSE };
        GameObject[] images = { Popup.UISuccessImage, Popup.UIErrorImage, Popup.UIQuestImage, Popup.UITimeUp,
            Popup.UIRevivalImage, Popup.UICoinRevivalImage, Popup.UIRateImage, Popup.UIExitImage, Popup.UIPAUSEImage };
        // The visible buttons among the first four, in index order, lower-cased and joined by
        // spaces; TIME_UP shows none, so its entry is empty.
        string[] buttons = { "ok", "ok", "ok", "", "resume no", "resume no", "yes later", "yes no", "resume" };
        for (int i = 0; i < opened.Length; i++)
        {
            Popup.OpenPopUp("Title" + i, "Text" + i, opened[i]);
            // Half a second lets the popup's scale-in reach about 1 before the checks.
            Host.Run(0.5f);
            Assert.True(Popup.canvas.activeSelf && Math.Abs(Popup.UIParentPopUp.transform.localScale.x - 1f) < 0.05f);
            Assert.Equal("Title" + i, Popup.UIPopUpTitle.text);
            // Entries 2 and 3 are QUEST_COMPLETE and TIME_UP, the two types shown without a
            // description.
            Assert.Equal(i != 2 && i != 3, Popup.UIPopUpDescription.gameObject.activeSelf);
            // Exactly one image, the one for this type, may be active.
            Assert.Equal(new[] { images[i] }, images.Where(g => g.activeSelf));
            Assert.Equal(buttons[i], string.Join(" ", Enumerable.Range(0, 4).Where(b => Popup.buttons[b].activeSelf).Select(b => Popup.buttonTexts[b].text.ToLowerInvariant())));
        }

        // The callback is left empty; only the bar's scale-in and hiding are checked.
        Popup.ShowProgressBar(shown => { });
        Host.Run(0.5f);
        Assert.True(Popup.UIParentProgressBar.activeSelf && Math.Abs(Popup.UIProgressBarLoading.transform.localScale.x - 1f) < 0.05f);
        Popup.HideProgressBar();
        Assert.True(Harness.Until(() => !Popup.UIParentProgressBar.activeSelf, 1f));
    }

    [Fact]
    public void PopUpButtonsRunTheirTypesBranch()
    {
        Harness.Start();
        // Closes the gift popup; the wait for 50 makes sure its payment is done before the balance
        // is used below.
        Harness.Command("back");
        Assert.True(Harness.Until(() => Balance == "50"));
        RateApp.ShowReview();
        // Submit on the rate popup opens one URL and stores 1 under RateApp.REVIEW_KEY.
        Harness.Command("click Notification Submit");
        Assert.True(Harness.Until(() => Host.OpenedUrls.Count == 1, 1f));
        Assert.Equal(1, PlayerPrefs.GetInt(RateApp.REVIEW_KEY));

        Popup.OpenPopUp("", "", Notification.TYPE.REVIVAL);
        // No on the REVIVAL popup leaves the revival button and its star on the home screen.
        Harness.Command("click Notification ClosePopUp");
        Assert.True(Harness.Until(() => Manager.Instance.revivalButton.activeSelf, 3f));
        Assert.True(Manager.Instance.revivalStar.activeSelf);

        Popup.OpenPopUp("", "", Notification.TYPE.COIN_REVIVAL);
        // Submit on COIN_REVIVAL starts play again and takes 25 of the 50, leaving 25.
        Harness.Command("click Notification Submit");
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay, 3f));
        Assert.Equal(25, IStore.GetBalance("vc"));
    }

    [Fact]
    public void BackKeyOrLostFocusPausesAndExitLeavesWithTheMusicFading()
    {
        Harness.Start();
        Harness.Command("back");
        // The first back closes the gift popup; PlayAndPause then sends the one that pauses.
        PlayAndPause();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Popup.UIPAUSEImage.activeInHierarchy);
        Harness.Command("click Notification Submit");
        // Resume restores the timescale at once, before the popup has finished closing.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Harness.Until(() => !Popup.canvas.activeSelf, 1f));

        // Losing focus pauses the game the same way as the back key.
        Host.ApplicationPause(true);
        Assert.Equal(0f, Time.timeScale);
        // Kept to tell the reloaded scene's Manager apart from this one.
        Manager playing = Manager.Instance;
        AudioSource music = SoundManager.Instance.bgSound1;
        Harness.Command("click PauseImage ExitPressed");
        // The music must fall below 0.6 within half a second, while the scene change is still
        // under way.
        Assert.True(Harness.Until(() => music.volume < 0.6f, 0.5f));
        Assert.True(Harness.Until(() => Manager.Instance != playing && Manager.Instance.homeItems.activeSelf, 2f));
        // Leaving from the pause must undo it: timescale 1, isInPause cleared and the popup shut.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GlobalData.isInPause);
        Assert.False(Popup.canvas.activeSelf);
    }

    /// <summary>
    /// On the home screen the back key closes the gift popup, then opens the EXIT prompt, then
    /// closes it; from Purchase it returns to GamePlay; Submit on EXIT asks the host to quit.
    /// </summary>
    [Fact]
    public void BackKeyClosesThePopUpAsksToQuitAndLeavesOtherScenes()
    {
        Harness.Start();
        Harness.Command("back");
        Assert.False(NewUpdate.isNotificationPopUpOpen);
        Assert.False(Popup.canvas.activeSelf);
        Harness.Command("back");
        Assert.Equal(Notification.TYPE.EXIT, Popup.CURRENT_ACTION);
        Assert.True(Popup.canvas.activeSelf);
        Harness.Command("back");
        Assert.True(Harness.Until(() => !Popup.canvas.activeSelf, 1f));

        Harness.Command("click Navigation LoadLevel Purchase");
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Purchase", 2f));
        Harness.Command("back");
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "GamePlay", 2f));

        Harness.Command("back");
        Harness.Command("click Notification Submit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SceneChangesFadeTheCoverAndIgnoreASecondLoad()
    {
        Harness.Start();
        UnityEngine.UI.Image cover = Navigation.Instance.loadingPanel;
        Harness.Command("click Navigation LoadLevel Purchase");
        // A second LoadLevel while the first is under way must be ignored: Purchase becomes active
        // and is still active a second after the cover is gone.
        Harness.Command("click Navigation LoadLevel Stat");
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Purchase", 1f));
        // Just after the switch the cover is still almost opaque; it then fades and is
        // deactivated.
        Assert.True(cover.color.a > 0.9f);
        Assert.True(Harness.Until(() => !cover.gameObject.activeSelf, 1f));
        Host.Run(1f);
        Assert.Equal("Purchase", SceneManager.GetActiveScene().name);

        Harness.Command("click Navigation LoadLevel STAT");
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Stat", 2f));
        StatPage page = Harness.Find<StatPage>();
        // RestartScene reloads the active scene: the old StatPage compares equal to null through
        // Unity's overloaded == once destroyed, and a new one is found.
        Harness.Command("click Navigation RestartScene");
        Assert.True(page == null && Harness.Find<StatPage>() != null);

        // FadeIO raises the cover to full alpha and then hides it again, within about 1.7 seconds.
        Harness.Command("click Navigation FadeIO");
        Assert.True(Harness.Until(() => cover.color.a == 1f, 1f));
        Assert.True(Harness.Until(() => !cover.gameObject.activeSelf, 1.7f));
    }

    [Fact]
    public void SoundAndMusicTurnOffAndOnInOneTapAndStaySaved()
    {
        Harness.Start();
        // Closes the gift popup before play.
        Harness.Command("back");
        PlayAndPause();
        PauseButtons menu = Harness.Find<PauseButtons>();
        SoundManager sound = SoundManager.Instance;
        Assert.True(menu.soundOnButton.activeSelf && menu.musicOnButton.activeSelf && sound.bgSound1.isPlaying);
        // ToggleAudio silences everything, the music included; a sound played while it is off does
        // not start.
        Harness.Command("click PauseImage ToggleAudio");
        Assert.True(menu.soundOffButton.activeSelf && !menu.soundOnButton.activeSelf && !sound.bgSound1.isPlaying);
        sound.PlaySound(sound.bonusPoint);
        Assert.False(sound.bonusPoint.isPlaying);
        Harness.Command("click PauseImage ToggleAudio");
        Assert.True(menu.soundOnButton.activeSelf && sound.bgSound1.isPlaying);
        // ToggleMusic stops only the music; the sound button stays on.
        Harness.Command("click PauseImage ToggleMusic");
        Assert.True(menu.musicOffButton.activeSelf && !menu.musicOnButton.activeSelf && !sound.bgSound1.isPlaying);

        // Music off is saved: after a restart from prefs the music stays silent and the pause menu
        // shows music off with sound on.
        Harness.Start(Harness.Prefs);
        Assert.False(SoundManager.Instance.bgSound1.isPlaying);
        PlayAndPause();
        // Found again because the restart built new objects.
        menu = Harness.Find<PauseButtons>();
        Assert.True(menu.musicOffButton.activeSelf && menu.soundOnButton.activeSelf);
        Harness.Command("click PauseImage ToggleMusic");
        Assert.True(menu.musicOnButton.activeSelf && SoundManager.Instance.bgSound1.isPlaying);
    }
}
