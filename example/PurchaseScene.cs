using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>
/// The "Purchase" scene (the shop), as its scene file would hold it: PurchasePage with one
/// PlayerInfo per catalogue item under the hammer, platform and ball holders (each named by its
/// store item id), the tab bars, the scroll view, the balance labels and the scene's services.
/// Navigation and the popup are the ones kept from the Loading scene: reached from the home screen's
/// ShopButton by Navigation.LoadLevel("Purchase"); StartPlay (or back) returns to GamePlay.
/// </summary>
public static class PurchaseScene
{
    // The catalogue of IStoreCredits / IStoreIDS: hammer0..16, platform0..12, ball0..12.
    const int HAMMERS = 17, PLATFORMS = 13, BALLS = 13;

    // The items' own colours (the backdrop takes the selected item's colour).
    static readonly Color[] palette =
    {
        Colors.RGB(231, 76, 60), Colors.RGB(241, 196, 15), Colors.RGB(52, 152, 219),
        Colors.RGB(46, 204, 113), Colors.RGB(155, 89, 182), Colors.RGB(230, 126, 34),
    };

    public static void Build()
    {
        GameObject canvas = Compose.Obj("Canvas");

        PurchasePage page = Compose.With<PurchasePage>("PurchasePage");
        page.selectedItemSprite = Compose.Art("selectedItem");
        page.deselectedItemSprite = Compose.Art("deselectedItem");
        page.selectBarColor = Color.white;
        page.deselectBarColor = Colors.RGB(150, 150, 150);
        page.bgColor = palette;
        page.strokeColor = palette;

        page.bgImage = Picture("Background", canvas);
        page.ground = Picture("Ground", canvas, 0, -400);

        // Balance at the top; the shadow label counts while PurchaseAnim runs, so it starts hidden.
        // Its holder shakes when an item is too dear.
        GameObject balance = Compose.Obj("Balance", canvas, 250, 560);
        balance.AddComponent<Animation>();
        balance.AddComponent<ShakeAnim>();
        page.ruby = Picture("Ruby", balance, -80, 0).gameObject;
        page.UIStarBalance = Label("UIStarBalance", balance, "0");
        page.UIStarShadow = Label("UIStarShadow", balance, "0");
        page.UIStarShadow.gameObject.SetActive(false);

        // Tab bars: the selected one sits at y 385, the others at 420 (PurchasePage.SelectBar).
        GameObject tabs = Compose.Obj("Tabs", canvas);
        page.jerseyBar = Tab("HammerTab", tabs, -250, 385, "HAMMER", page.selectBarColor);
        page.faceBar = Tab("PlatformTab", tabs, 0, 420, "PLATFORM", page.deselectBarColor);
        page.ballBar = Tab("BallTab", tabs, 250, 420, "BALL", page.deselectBarColor);

        // The scroll view whose content is the holder of the selected tab.
        GameObject scrollView = Compose.Obj("ScrollView", canvas, 0, 100);
        ScrollRect scroll = scrollView.AddComponent<ScrollRect>();
        GameObject viewport = Compose.Obj("Viewport", scrollView);
        page.purchaseHammerHolder = Holder("HammerHolder", viewport);
        page.purchasePlatformHolder = Holder("PlatformHolder", viewport);
        page.purchaseBallHolder = Holder("BallHolder", viewport);
        page.purchasePlatformHolder.SetActive(false);
        page.purchaseBallHolder.SetActive(false);
        scroll.content = page.purchaseHammerHolder.GetComponent<RectTransform>();
        page.scroll = scroll;
        page.platformScroll = scroll;

        Items(page, page.purchaseHammerHolder, "hammer", HAMMERS, PType.HAMMER);
        Items(page, page.purchasePlatformHolder, "platform", PLATFORMS, PType.PLATFORM);
        Items(page, page.purchaseBallHolder, "ball", BALLS, PType.BALL);

        // The two front holders; child 1 is the highlight PlayerSelectPressed moves.
        page.charSelect1 = Compose.Obj("CharSelect1", canvas, -150, -250);
        page.char1 = Picture("Char1", page.charSelect1).gameObject;
        Picture("Selected1", page.charSelect1);
        page.charSelect2 = Compose.Obj("CharSelect2", canvas, 150, -250);
        page.char2 = Picture("Char2", page.charSelect2).gameObject;
        Picture("Selected2", page.charSelect2).gameObject.SetActive(false);
        page.arrow = Picture("Arrow", canvas, 0, -250).gameObject;

        page.removeADButton = Picture("RemoveAdButton", canvas, -250, 560).gameObject;
        Label("RemoveAdText", page.removeADButton, "NO ADS");

        // Services of the scene.
        PlayerPurchaseManager manager = Compose.With<PlayerPurchaseManager>("PlayerPurchaseManager");
        manager.playerCharacterHolder = page.purchaseHammerHolder;
        manager.purchasableItems = new GameObject[HAMMERS + PLATFORMS];
        for (int i = 0; i < HAMMERS; i++)
        {
            manager.purchasableItems[i] = page.purchaseHammerHolder.transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < PLATFORMS; i++)
        {
            manager.purchasableItems[HAMMERS + i] = page.purchasePlatformHolder.transform.GetChild(i).gameObject;
        }
        manager.currentJersey = new Jersey();
        manager.currentChar = new CharacterSprites();

        Compose.With<PurchaseAnim>("PurchaseAnim");
        Compose.With<IStoreEvents>("IStoreEvents");
        // The item's ad-unlock button plays its video through AdScheme.Instance.
        Compose.With<AdScheme>("AdScheme");
        AddSoundManager();
    }

    /// <summary>One PlayerInfo per item, named by its store id, index in holder order.</summary>
    static void Items(PurchasePage page, GameObject holder, string idPrefix, int count, PType type)
    {
        Sprite selected = Compose.Art(idPrefix + "Selected");
        Sprite deselected = Compose.Art(idPrefix + "Deselected");
        for (int i = 0; i < count; i++)
        {
            GameObject item = Compose.Obj(idPrefix + i, holder, i * 260, 0);
            PlayerInfo info = item.AddComponent<PlayerInfo>();
            info.myType = type;
            info.index = i;
            info.selectedSprite = selected;
            info.deslectedSprite = deselected;
            info.bg = Picture(item.name + "Bg", item);
            info.bg.sprite = deselected;
            info.bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            info.itemImage = Picture(item.name + "Image", item).gameObject;
            info.lockedItemImage = Picture(item.name + "Lock", item, 60, 60).gameObject;
            info.price = Label(item.name + "Price", item, "", 0, -90).gameObject;
            info.adUnlock = Picture(item.name + "AdUnlock", item, 0, -160).gameObject;
            info.adUnlock.SetActive(false);
            info.backdrop = page.bgImage;
            info.bgColor = palette[i % palette.Length];
            info.levelColor = palette[(i + 1) % palette.Length];
            info.barColor = palette[(i + 2) % palette.Length];
            // The default item (child 0) is owned: no price and no lock (PurchasePage.CheckPlayers
            // never sets its status).
            if (i == 0)
            {
                info.price.SetActive(false);
                info.lockedItemImage.SetActive(false);
            }
        }
    }

    static GameObject Tab(string name, GameObject parent, float x, float y, string text, Color color)
    {
        Image image = Picture(name, parent, x, y);
        image.color = color;
        Label(name + "Text", image.gameObject, text);
        return image.gameObject;
    }

    static GameObject Holder(string name, GameObject parent)
    {
        GameObject holder = Compose.Obj(name, parent);
        holder.AddComponent<RectTransform>();
        return holder;
    }

    /// <summary>SoundManager with one AudioSource per sound it plays.</summary>
    public static SoundManager AddSoundManager()
    {
        SoundManager sound = Compose.With<SoundManager>("SoundManager");
        string[] sources =
        {
            "buttonSound", "scoreCollect", "giveStar", "wheelStopRotation", "explodeSound", "bgSound1",
            "smash", "notEnoughCurrency", "bonusPoint", "keyCollect", "wheelRotation", "wheelFinishRotation",
            "charFail", "charUnlock", "wheelRotationHook", "slowdown", "lifeCollect", "heartbeat", "highScore",
            "glassBreak", "timeOver",
        };
        foreach (string source in sources)
        {
            Compose.Set(sound, source, Compose.With<AudioSource>(source, sound.gameObject));
        }
        sound.soundOnSprite = Compose.Art("soundOn");
        sound.soundOffSprite = Compose.Art("soundOff");
        return sound;
    }
}
