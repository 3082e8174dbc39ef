/*
 * Starts on the Loading scene, waits two seconds, then checks the GamePlay home screen: zero best
 * score and balance, the update gift title, a hidden loading panel and no exceptions.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingGoesOnToTheHomeScreenWithTheNewUpdateGift()
    {
        Harness.Start(wait: 0f);
        Assert.Equal("Loading", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        string screen = Harness.Command("wait 2") + Harness.Command("show");

        Assert.Contains("scene: GamePlay", screen);
        Assert.Contains("BestScore: \"0\"", screen);
        Assert.Contains("Balance: \"0\"", screen);
        Assert.Contains("UpdateTitle:", screen);
        Assert.False(Harness.Obj("LoadingPanel") != null && Harness.Obj("LoadingPanel").activeInHierarchy);
        Assert.Empty(Host.Exceptions);
    }
}
