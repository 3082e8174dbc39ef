using UnityEngine;
using com.ralvetro.services;

public class RateApp : MonoBehaviour
{

    public const string REVIEW_KEY = "reviewKey";

    public static int rateInterval = 30;

    public static bool isNeedToShow;

    /// <summary>
    /// Offers a rating at gamesNeeded = RateCount*30+30 games played in the current mode, so 30, then 60,
    /// then 90. Nothing is offered once REVIEW_KEY holds a nonzero value.
    /// </summary>
    public static bool CheckForReviewApp()
    {
        if (PlayerPrefs.GetInt(REVIEW_KEY) == 0 )
        {
            int gamesNeeded = PlayerPrefs.GetInt("RateCount") * rateInterval + rateInterval;
            if (PlayerPrefs.GetInt(Stat.GAME_PLAYED + Stat.GetCurrentGameMode()) >= gamesNeeded)
            {
                // Raised before showing, so the next offer waits for the next multiple of
                // rateInterval.
                PlayerPrefs.SetInt("RateCount", (PlayerPrefs.GetInt("RateCount")+1));

                com.ralvetro.services.Analytics.AnalyticsService.Report("Rate_Offered");
                isNeedToShow = true;

                ShowReview();

                return true;
            }
        }

        return false;
    }

    public static void ShowReview()
    {
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.rate)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.enjoying_the_game)), Notification.TYPE.RATE);
    }
}
