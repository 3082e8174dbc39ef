using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>
/// The "Loading" scene, the first one the program loads. Navigation, Stat and the shared popup share
/// one root object: Stat keeps that object across scene loads (DontDestroyOnLoad in its Start), so
/// Navigation and its fade cover stay for every later scene, as the cover "comes from the Loading
/// scene", and so does the popup (Notification.Awake keeps the first instance), which DoGameOver
/// opens just before it reloads GamePlay. SwitchScene sits on its own object and goes with the
/// scene once it has sent the game on.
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
        AddNotification(root);

        Obj("SwitchScene").AddComponent<SwitchScene>();
    }

    /// <summary>
    /// The shared popup (Notification.cs): a canvas holding the dim panel, the popup with one image
    /// per kind (hidden until a kind shows it), title, description and four buttons (0 yes/resume,
    /// 1 no, 2 ok, 3 share), and the progress bar. Notification.Start hides the canvas and zeroes
    /// the popup's scale.
    /// </summary>
    private static void AddNotification(GameObject parent)
    {
        Notification notification = With<Notification>("Notification", parent);
        notification.canvas = Obj("PopUpCanvas", notification.gameObject);
        notification.NotificationPanel = With<Image>("Panel", notification.canvas);
        notification.NotificationPanel.color = new Color(0f, 0f, 0f, 200f / 255f);
        GameObject popUp = Picture("PopUp", notification.canvas).gameObject;
        notification.UIParentPopUp = popUp;
        notification.UIRateImage = Hidden("RateImage", popUp);
        notification.UIRevivalImage = Hidden("RevivalImage", popUp);
        notification.UICoinRevivalImage = Hidden("CoinRevivalImage", popUp);
        // The revival offers' rings (Revival): they drain over five seconds, then close the popup.
        notification.UIRevivalImage.AddComponent<Revival>().full = With<Image>("RevivalRing", notification.UIRevivalImage);
        notification.UICoinRevivalImage.AddComponent<Revival>().full = With<Image>("CoinRevivalRing", notification.UICoinRevivalImage);
        notification.UISuccessImage = Hidden("SuccessImage", popUp);
        notification.UIQuestImage = Hidden("QuestImage", popUp);
        notification.UIErrorImage = Hidden("ErrorImage", popUp);
        notification.UIPAUSEImage = Hidden("PauseImage", popUp);
        notification.UIFacebook = Hidden("FacebookImage", popUp);
        notification.UIWowImage = Hidden("WowImage", popUp);
        notification.UIExitImage = Hidden("ExitImage", popUp);
        notification.UITimeUp = Hidden("TimeUpImage", popUp);
        // The pause menu on the pause image: the sound and music on/off pairs and the exit button.
        PauseButtons pauseButtons = notification.UIPAUSEImage.AddComponent<PauseButtons>();
        pauseButtons.soundOnButton = Picture("SoundOnButton", notification.UIPAUSEImage).gameObject;
        pauseButtons.soundOffButton = Picture("SoundOffButton", notification.UIPAUSEImage).gameObject;
        pauseButtons.musicOnButton = Picture("MusicOnButton", notification.UIPAUSEImage).gameObject;
        pauseButtons.musicOffButton = Picture("MusicOffButton", notification.UIPAUSEImage).gameObject;
        Picture("ExitButton", notification.UIPAUSEImage);
        notification.UIPopUpTitle = Label("PopUpTitle", popUp, "", 0, 200);
        notification.UIPopUpDescription = Label("PopUpDescription", popUp, "", 0, -50);
        notification.buttons = new GameObject[4];
        notification.buttonTexts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            notification.buttons[i] = Picture("Button" + i, popUp, i * 120 - 180, -180).gameObject;
            notification.buttonTexts[i] = Label("Button" + i + "Text", notification.buttons[i], "");
        }
        notification.UIParentProgressBar = Obj("ProgressBar", notification.canvas);
        notification.UIProgressBarPanel = notification.UIParentProgressBar.AddComponent<Image>();
        notification.UIProgressBarLoading = Picture("ProgressBarLoading", notification.UIParentProgressBar).gameObject;
        notification.UIProgressBarLoadingText = Label("ProgressBarLoadingText", notification.UIProgressBarLoading, "Loading...", 0, -100);
        notification.UIParentProgressBar.SetActive(false);
    }

    /// <summary>An image of the popup, hidden until a popup type shows it.</summary>
    private static GameObject Hidden(string name, GameObject parent)
    {
        GameObject picture = Picture(name, parent).gameObject;
        picture.SetActive(false);
        return picture;
    }
}
