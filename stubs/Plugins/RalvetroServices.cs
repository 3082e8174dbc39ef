// Stand-in for the maker's service SDK (com.ralvetro.services): analytics, push notifications
// and cross promotion. Their servers can't be had, so analytics reports are printed, no push
// notification ever arrives and cross promotion shows nothing.
using UnityEngine;

namespace com.ralvetro.services.Analytics
{
    public static class AnalyticsService
    {
        public static void Report(string eventName)
        {
            UnityEngine.Debug.Log("Analytics: " + eventName);
        }

        public static void ReportCharacterPurchase(string character)
        {
            UnityEngine.Debug.Log("Analytics: character purchased " + character);
        }

        public static void ReportScore(int score)
        {
            UnityEngine.Debug.Log("Analytics: score " + score);
        }

        public static void ReportPlayWithCharacter(string character)
        {
            UnityEngine.Debug.Log("Analytics: playing with " + character);
        }
    }
}

namespace com.ralvetro.services
{
    /// <summary>The push notification service: the game names its parts as
    /// PushNotificationService.PushNotificationHandler and PushNotificationService.PushNotification.</summary>
    public static class PushNotificationService
    {
        /// <summary>Tells the push server about the player; it is always there.</summary>
        public class PushNotificationHandler
        {
            private static PushNotificationHandler instance;

            public static PushNotificationHandler Instance
            {
                get
                {
                    if (instance == null)
                        instance = new PushNotificationHandler();
                    return instance;
                }
            }

            /// <summary>The server would pick notifications by the player's last score.</summary>
            public void SetPlayerExpertise(int score)
            {
                UnityEngine.Debug.Log("Push notifications: player expertise " + score);
            }

            /// <summary>Forgets the notification that was pending; none ever is here.</summary>
            public static void ResetVariables()
            {
                PushNotification.isNotificationPopUpOpen = false;
            }
        }

        /// <summary>The popup that shows a received notification. None arrives, so it never opens.</summary>
        public class PushNotification : MonoBehaviour
        {
            public static PushNotification Instance;
            public static bool isNotificationPopUpOpen;

            private void Awake()
            {
                Instance = this;
            }

            public void HideNotification()
            {
                isNotificationPopUpOpen = false;
            }
        }
    }

    /// <summary>The maker's own interstitials and "more games" page; neither is ever shown.</summary>
    public static class CrossPromotion
    {
        public static bool IsShowingInterstitialAd()
        {
            return false;
        }

        public static void CloseInterstitialAd()
        {
        }

        public static bool IsShowingMoreGames()
        {
            return false;
        }

        public static void CloseMoreGames()
        {
        }
    }
}
