using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "MODES" scene: ModePage over one ModeType per FinalGameMode (each named by its mode, with
/// its background image and caption). Navigation and the popup are the ones kept from the Loading
/// scene: reached from the home screen's ModesButton by Navigation.LoadLevel("MODES");
/// ModePage.SetMode picks a mode, StartPlay (or back) returns to GamePlay.
/// </summary>
public static class ModesScene
{
    public static void Build()
    {
        GameObject canvas = Compose.Obj("Canvas");
        Compose.Picture("Background", canvas);
        Compose.Label("Title", canvas, "MODES", 0, 500);

        ModePage page = Compose.With<ModePage>("ModePage", canvas);
        page.selected = Compose.Art("modeSelected");
        page.deselected = Compose.Art("modeDeselected");
        page.modeInfo = Compose.Obj("ModeInfo", page.gameObject).transform;

        // Captions as StatPage names the modes (MIX is shown as WHACK).
        FinalGameMode[] modes =
        {
            FinalGameMode.CLASSIC, FinalGameMode.MIX, FinalGameMode.TIME, FinalGameMode.VANISH,
            FinalGameMode.BOTTLE, FinalGameMode.BULB, FinalGameMode.COLOR, FinalGameMode.SHUFFLE,
        };
        string[] names = { "CLASSIC", "MIX", "TIME", "VANISH", "BOTTLE", "BULB", "COLOR", "SHUFFLE" };
        string[] captions = { "CLASSIC", "WHACK", "TIME", "VANISH", "BOTTLE", "BULB", "COLOR", "SHUFFLE" };
        for (int i = 0; i < modes.Length; i++)
        {
            GameObject entry = Compose.Obj(names[i], page.modeInfo.gameObject, (i % 2) * 300 - 150, 300 - (i / 2) * 200);
            ModeType mode = entry.AddComponent<ModeType>();
            mode.finalGameMode = modes[i];
            mode.bg = entry.AddComponent<Image>();
            mode.bg.sprite = page.deselected;
            Compose.Label(names[i] + "Caption", entry, captions[i]);
        }
    }
}
