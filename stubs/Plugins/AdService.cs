// Stand-in for AdService, the ad network's entry point. This stand-in always has a rewarded
// video, and a video reports itself watched to the end at once; interstitials are printed, and
// skipped once ads are removed (CheckToRemoveAd: the store holds ".removead").
using System;
using Soomla.Store;
using UnityEngine;

public static class AdService
{
    /// <summary>Set by the game while a revival offer is running.</summary>
    public static bool IS_IN_REVIVAL;

    private const string REMOVE_AD_ID = ".removead";
    private static bool adsRemoved;

    public static bool IsVideoAvailable()
    {
        return true;
    }

    /// <summary>Plays a rewarded video; onFinished(true) means it was watched to the end.</summary>
    public static void ShowRewardedVideo(Action<bool> onFinished)
    {
        UnityEngine.Debug.Log("Ad: rewarded video watched to the end");
        if (onFinished != null)
            onFinished(true);
    }

    public static void ShowInterstitialAd()
    {
        if (adsRemoved)
        {
            UnityEngine.Debug.Log("Ad: interstitial skipped, ads removed");
            return;
        }
        UnityEngine.Debug.Log("Ad: interstitial shown");
    }

    /// <summary>Ads are removed once the store holds the remove-ads item.</summary>
    public static void CheckToRemoveAd()
    {
        adsRemoved = StoreInventory.GetItemBalance(REMOVE_AD_ID) > 0;
    }
}
