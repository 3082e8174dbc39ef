using UnityEngine;

/// <summary>
/// When the game shows ads, over AdService: rewarded videos, and at game over either the revival
/// offer or an interstitial.
/// </summary>
public class AdScheme : MonoBehaviour
{
    public static AdScheme Instance;

    // Seconds of play counted since Init.
    private float adTimeCounter;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // Scaled time, so a paused game does not count.
        if (GlobalData.isInGamePlay)
        {
            adTimeCounter += Time.deltaTime;
        }
    }

    public void Init()
    {
        adTimeCounter = 0;
    }

    public static void CheckToRemoveAd()
    {
        AdService.CheckToRemoveAd();
    }

    public bool IsVideoAvailable()
    {
        return AdService.IsVideoAvailable();
    }

    public int GetAdTimeCounter()
    {
        return (int)adTimeCounter;
    }

    /// <summary>
    /// A video watched to the end for UNLOCK_ITEM unlocks the shop item PlayerInfo.UnlockForAds
    /// recorded; REVIVAL_OFFER only plays the video.
    /// </summary>
    public void ShowVideoAd(VideoType type)
    {
        AdService.ShowRewardedVideo((bool watched) =>
        {
            if (watched && type == VideoType.UNLOCK_ITEM)
            {
                PurchasePage.Instance.UnLockThisChar();
            }
        });
    }

    /// <summary>
    /// Runs at game over. Every third one offers a revival, paid with 25 stars when the balance
    /// holds them, else by a video when one is ready; otherwise an interstitial is shown and the
    /// game returns to GamePlay.
    /// </summary>
    public void ShowFullScreenAdIfAppropriate()
    {
        GlobalData.RevivalCounter++;
        if (GlobalData.RevivalCounter % 3 == 0 && IStore.GetBalance("vc") >= 25)
        {
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.second_chance)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.revive_with_stars)), Notification.TYPE.COIN_REVIVAL);
        }
        else if (GlobalData.RevivalCounter % 3 == 0 && IsVideoAvailable())
        {
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.second_chance)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.revive_with_video)), Notification.TYPE.REVIVAL);
        }
        else
        {
            AdService.ShowInterstitialAd();
            Navigation.Instance.LoadLevel("GamePlay");
        }
    }
}
