using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>
/// The "Loading" scene, the first one the program loads. Navigation and Stat share one root object:
/// Stat keeps that object across scene loads (DontDestroyOnLoad in its Start), so Navigation and
/// its fade cover stay for every later scene, as the cover "comes from the Loading scene".
/// SwitchScene sits on its own object and goes with the scene once it has sent the game on.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        GameObject root = Obj("Navigation");
        Navigation navigation = root.AddComponent<Navigation>();
        root.AddComponent<Stat>();
        root.AddComponent<FPSHandler>();

        // The fade cover: a full-screen panel over everything, opaque at first.
        GameObject canvas = Obj("LoadingCanvas", root);
        Image cover = With<Image>("LoadingPanel", canvas);
        cover.color = new Color(0f, 0f, 0f, 1f);
        navigation.loadingPanel = cover;
        navigation.fadeSpeed = 0.8f;

        Obj("SwitchScene").AddComponent<SwitchScene>();
    }
}
