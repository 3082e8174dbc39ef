/*
 * Drives the game through Harness commands and Host.Run time steps, then checks the text those
 * commands return against Social.localUser, PlayerPrefs and store state. The tests cover sign-in,
 * achievements, leaderboard posts, the storage-permission share flow and the stats page. Most
 * begin with RevivalRateQuestTests.StartWith and reuse its play and popup helpers. Static switches
 * such as PlayGamesPlatform.AuthenticateSucceeds, NativeActivity.DeviceAnswer and
 * MobileNativePopups.AcceptButton script the platform's answers, so each is set before the click
 * that reads it.
 */
using System.Text.RegularExpressions;
using GooglePlayGames;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

/// <summary>Sign-in, achievements, leaderboards, sharing the score and the stats page.</summary>
public class SocialStatsTests
{
    /// <summary>
    /// Counts non-overlapping matches; Regex.Escape makes characters such as '.' or '(' in part
    /// match literally.
    /// </summary>
    private static int Count(string text, string part)
    {
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void SignedInAtStartUntilLoggedOutAndAFailedSignInShowsTheNetworkError()
    {
        RevivalRateQuestTests.StartWith();
        Assert.True(Social.localUser.authenticated);

        Harness.Command("click SocialService LogOut");
        Assert.False(Social.localUser.authenticated);

        // Restarting with the same prefs leaves the user signed out even though CS_IS_LOGGED_IN
        // still reads 1.
        Harness.Start(Harness.Prefs);
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("CS_IS_LOGGED_IN"));

        // With sign-in forced to fail, the leaderboard click must not reach the PlayGames list and
        // shows the network error popup instead.
        PlayGamesPlatform.AuthenticateSucceeds = false;
        string board = Harness.Command("click SocialService ShowLeaderBoard");
        Assert.DoesNotContain("PlayGames leaderboards", board);
        Assert.True(RevivalRateQuestTests.PopUp(Notification.TYPE.ERROR));
        Assert.Equal("There was a problem connecting to the network.", Notification.Notify.UIPopUpDescription.text);

        // A successful sign-in through ShowAchievement opens the list and leaves CS_IS_LOGGED_IN
        // at 0.
        PlayGamesPlatform.AuthenticateSucceeds = true;
        Assert.Contains("PlayGames achievements: none", Harness.Command("click SocialService ShowAchievement"));
        Assert.Equal(0, PlayerPrefs.GetInt("CS_IS_LOGGED_IN"));
    }

    [Fact]
    public void ReachingTheScoresOfTheModesTableUnlocksTheirAchievements()
    {
        RevivalRateQuestTests.StartWith();
        Harness.Command("click Manager PlayIsPressed");
        // A score of 10 passes the 5 and 10 thresholds but not 25, so the first two show at 100%
        // and the third is absent.
        Assert.True(RevivalRateQuestTests.PlayUntil(() => ScoreManager.score == 10));

        string shown = Harness.Command("click SocialService ShowAchievement");

        Assert.Contains("ACHIEVEMENT_ID_CLASSIC_5: 100%", shown);
        Assert.Contains("ACHIEVEMENT_ID_CLASSIC_10: 100%", shown);
        Assert.DoesNotContain("ACHIEVEMENT_ID_CLASSIC_25", shown);
    }

    [Fact]
    public void GameOverReportsOnlyAScoreAboveZeroToTheModesBoard()
    {
        RevivalRateQuestTests.StartWith();
        // The lost run posts nothing, so the board still reads none.
        RevivalRateQuestTests.PlayAndLose();
        Assert.Contains("PlayGames leaderboards: none", Harness.Command("click SocialService ShowLeaderBoard"));

        Host.Run(2f);
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(RevivalRateQuestTests.PlayUntil(() => ScoreManager.score == 2));
        // Waits for the run to end by itself, which triggers the score 2 post.
        Assert.True(Harness.Until(() => GlobalData.isGameOver, 20));

        Assert.Contains("LEADERBOARD_ID_CLASSIC: 2", Harness.Command("click SocialService ShowLeaderBoard"));
    }

    [Fact]
    public void SharingAsksForStorageAndEachAnswerEndsInOneShare()
    {
        Harness.Start(wait: 0f);
        // Emptying the granted set makes each click ask for storage again; it is emptied again at
        // the end so later tests start without the grant.
        NativeActivity.GrantedPermissions.Clear();
        // The player who denies once picks "share anyway" when asked again.
        NativeActivity.OnPermissionDeniedOnce += permission => MobileNativePopups.AcceptButton = false;
        Host.Run(2f);

        NativeActivity.DeviceAnswer = PermissionAnswer.DeniedForever;
        string forever = Harness.Command("click Permission OpenPermissionPopup");
        Assert.Contains("WRITE_EXTERNAL_STORAGE: DeniedForever", forever);
        Assert.Contains("Share \"Check out this game!\": Download this amazing game and smash some pins with me! with a 1080x1920 image", forever);

        // A run scoring 1 (a best score to share) reloads the scene with a new Permission.
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(RevivalRateQuestTests.PlayUntil(() => ScoreManager.score == 1));
        Assert.True(Harness.Until(() => GlobalData.isGameOver, 20));
        Host.Run(2f);

        // DeniedOnce shows the access dialog twice, with the handler above choosing share anyway
        // the second time, and still ends in one share, now carrying the score text.
        NativeActivity.DeviceAnswer = PermissionAnswer.DeniedOnce;
        string once = Harness.Command("click Permission OpenPermissionPopup");
        Assert.Equal(2, Count(once, "Dialog \"Access permission\""));
        Assert.Equal(1, Count(once, "Share \""));
        Assert.Contains("I just managed a score of 1! Can you beat it?", once);

        NativeActivity.DeviceAnswer = PermissionAnswer.Granted;
        // Restores AcceptButton, which the DeniedOnce handler left false.
        MobileNativePopups.AcceptButton = true;
        string granted = Harness.Command("click Permission OpenPermissionPopup");
        Assert.Contains("WRITE_EXTERNAL_STORAGE: Granted", granted);
        Assert.Equal(1, Count(granted, "Share \""));
        NativeActivity.GrantedPermissions.Clear();
    }

    [Fact]
    public void TheStatPageShowsTheModesFiguresWithPlayTimeCounted()
    {
        // Seeds one hour played, 2 games, total 5 and best 4; one more run scoring 2 gives games
        // 3, total 7, average 7/3 = 2 in integer math, and best stays 4.
        RevivalRateQuestTests.StartWith("stat_TimeSpentCLASSIC", 3600, "stat_GamePlayedCLASSIC", 2, "stat_TotalScoreCLASSIC", 5, "key_hsCLASSIC", 4);
        Harness.Command("click Navigation GiveFreeRuby");
        Harness.Command("click Navigation GiveFreeRuby");
        Assert.Equal(2000, IStore.GetBalance("vc"));
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(RevivalRateQuestTests.PlayUntil(() => ScoreManager.score == 2));
        Assert.True(Harness.Until(() => GlobalData.isGameOver, 20));
        Host.Run(2f);

        Harness.Command("click Navigation LoadLevel Stat");
        Host.Run(2f);

        // Seconds this run added; the range 2 to 59 keeps minutes at 0, so the time reads "1h 0m
        // Ns".
        int seconds = PlayerPrefs.GetInt("stat_TimeSpentCLASSIC") - 3600;
        Assert.InRange(seconds, 2, 59);
        string screen = Harness.Command("show");
        Assert.Contains("scene: Stat", screen);
        Assert.Contains("UIMode: \"CLASSIC\"", screen);
        Assert.Contains("UIBestScore: \"4\"", screen);
        Assert.Contains("UIGamePlayed: \"3\"", screen);
        Assert.Contains("UITotalScore: \"7\"", screen);
        Assert.Contains("UIAverage: \"2\"", screen);
        Assert.Contains("UITimeSpent: \"1h 0m " + seconds + "s\"", screen);
    }
}
