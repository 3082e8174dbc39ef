using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Stat" scene: the statistics page of the current mode (StatPage fills its labels at start).
/// Navigation and the popup are the ones kept from the Loading scene: reached from the home
/// screen's StatButton by Navigation.LoadLevel("Stat"); back returns to GamePlay.
/// </summary>
public static class StatScene
{
    public static void Build()
    {
        GameObject canvas = Compose.Obj("Canvas");
        Compose.Picture("Background", canvas);
        Compose.Label("Title", canvas, "STATS", 0, 500);

        StatPage page = Compose.With<StatPage>("StatPage", canvas);
        page.modeName = Row(page.gameObject, "Mode", "MODE", 300);
        page.UIBestScore = Row(page.gameObject, "BestScore", "BEST SCORE", 200);
        page.UIGamePlayed = Row(page.gameObject, "GamePlayed", "GAMES PLAYED", 100);
        page.UITotalScore = Row(page.gameObject, "TotalScore", "TOTAL SCORE", 0);
        page.UIAvg = Row(page.gameObject, "Average", "AVERAGE", -100);
        page.UITimeSpent = Row(page.gameObject, "TimeSpent", "TIME SPENT", -200);
    }

    /// <summary>A caption and the value label StatPage writes.</summary>
    static Text Row(GameObject parent, string name, string caption, float y)
    {
        Compose.Label(name + "Caption", parent, caption, -200, y);
        return Compose.Label("UI" + name, parent, "", 200, y);
    }
}
