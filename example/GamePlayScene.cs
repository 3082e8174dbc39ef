/*
 * Builds the GamePlay scene in code as static calls that run top to bottom inside Build, using the
 * Compose helpers to make objects, attach components and fill script fields. Build first caches
 * the layer numbers in static fields, which the private piece builders (Pin, Breakable, Item,
 * Strip, ShuffleItem) read, so those builders only work after Build has set them. It then lays out
 * the camera rig, the lane with the hammer and effects, the prefabs, the canvas with the HUD and
 * home screen, and the managers. Only at the end does it wire PinManager and Hammer to everything
 * made above.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Compose;

/// <summary>
/// The "GamePlay" scene: the home screen over the lane. World layout (positions add up the
/// parents): the lane's surface is at y 0; PinManager sends items from x -4 along +x at z 0 (spikes
/// at z -0.45); the hammer hangs over x 1.5, its hit box (child 1) up at y 2.5 until the swing
/// clip brings it down to y 0.35, where it covers x 1.1 to 1.9 and y 0.05 to 0.65, which every item
/// passing under it overlaps; End stands across the lane at x 5.5, past the hammer.
/// Navigation, Stat and the popup are not here: they come from the Loading scene and stay (see
/// LoadingScene).
/// </summary>
public static class GamePlayScene
{
    /// <summary>Hit box place at rest and during the swing clip (local to the Hammer object).</summary>
    public static readonly Vector3 HitBoxUp = new Vector3(0f, 2.5f, 0f);
    /// <summary>
    /// Between rest and swing the hit box drops 2.5 - 0.35 = 2.15 units in the Hammer object's
    /// local space; Build places it at HitBoxUp, and only the swing clip uses HitBoxDown.
    /// </summary>
    public static readonly Vector3 HitBoxDown = new Vector3(0f, 0.35f, 0f);

    /// <summary>Catalogue sizes (IStoreCredits): hammer0..16 and platform0..12.</summary>
    public const int HammerCount = 17;
    /// <summary>
    /// Every per-hammer or per-platform loop below runs to these counts, so index i of a hammer
    /// model, a shadow, a background, a platform skin, a hole skin and a tile all refer to the same
    /// catalogue entry.
    /// </summary>
    public const int PlatformCount = 13;

    /// <summary>
    /// Filled at the start of each Build call, not at type load, so they hold whatever layer
    /// numbers the project defines at that moment.
    /// </summary>
    private static int pinLayer, spikesLayer, starLayer, lifeLayer, powerupLayer, platformLayer;

    /// <summary>
    /// Scripts are added first and their fields assigned afterwards, often many steps later
    /// (PinManager and Hammer at the very end). Fields set this way are in place before the
    /// scripts' Start runs, but not during an Awake that runs inside AddComponent.
    /// </summary>
    public static void Build()
    {
        pinLayer = LayerMask.NameToLayer("Pin");
        spikesLayer = LayerMask.NameToLayer("Spikes");
        starLayer = LayerMask.NameToLayer("Star");
        lifeLayer = LayerMask.NameToLayer("Life");
        powerupLayer = LayerMask.NameToLayer("Powerup");
        platformLayer = LayerMask.NameToLayer("Platform");

        // GameModeManager's Start applies the start flags before PinManager and Manager read the
        // mode (the script execution order of the project).
        Obj("GameModeManager").AddComponent<GameModeManager>();

        // ---- camera: one background per platform -------------------------------------------
        // The camera sits in a rig: Hammer and End shake the rig (Action2.DoShake), CameraShake
        // the camera inside it, so each puts back only its own place.
        GameObject cameraRig = Obj("CameraRig", null, 0f, 5f, -7f);
        // The camera sits at the rig's origin, so its world place is the rig's (0, 5, -7) until a
        // shake moves one of the two.
        GameObject cam = Obj("MainCamera", cameraRig);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraShake cameraShake = cam.AddComponent<CameraShake>();
        // CameraShake is given its own camera's transform, not the rig, which keeps its offsets
        // apart from the rig shakes.
        cameraShake.camTransform = cam.transform;
        // The backgrounds are children of the camera, so they follow both the camera's and the
        // rig's shakes.
        for (int i = 0; i < PlatformCount; i++)
        {
            Obj("Background" + i, cam).AddComponent<MeshRenderer>();
        }
        GameObject lightSrc = Obj("DirectionalLight", null, 0f, 3f, 0f);
        lightSrc.transform.localEulerAngles = new Vector3(50f, -30f, 0f);

        // ---- the lane ----------------------------------------------------------------------
        GameObject lane = Obj("Lane");

        // Holds one skin per platform. Each skin has its own collider, so whichever skins are
        // active decide what the hammer's ray can hit.
        GameObject platform = Obj("Platform", lane);
        for (int i = 0; i < PlatformCount; i++)
        {
            GameObject skin = Obj("Platform" + i, platform);
            // Every lane skin is on the Platform layer, the only layer in Hammer.layerMask, so
            // hammer rays ignore pins, items and End.
            skin.layer = platformLayer;
            skin.AddComponent<MeshRenderer>();
            // The surface the hammer's shadow is cast on: its top at y -0.05.
            Box(skin, new Vector3(3f, -0.15f, 0f), new Vector3(20f, 0.2f, 4f));
        }

        GameObject pinManagerObject = Obj("PinManager", lane);
        // Its fields are left empty here and filled at the end of Build, once every prefab and UI
        // piece exists.
        PinManager pinManager = pinManagerObject.AddComponent<PinManager>();

        // The pivot holds the hammer's x of 1.5 on the lane, so the clip animates the Hammer
        // object and its children relative to that point.
        GameObject hammerPivot = Obj("HammerPivot", lane, 1.5f, 0f, 0f);
        GameObject hammerObject = Obj("Hammer", hammerPivot);
        Animator hammerAnimator = hammerObject.AddComponent<Animator>();
        // This Rigidbody is on the object whose child holds the hit box, so the hit box's trigger
        // collider belongs to it.
        hammerObject.AddComponent<Rigidbody>();
        Hammer hammer = hammerObject.AddComponent<Hammer>();
        // Child 0: one model per hammer in the shop, shown once play starts.
        GameObject models = Obj("HammerModels", hammerObject, 0f, 1.5f, 0f);
        for (int i = 0; i < HammerCount; i++)
        {
            // HammerModel i matches catalogue item "hammer" + i.
            Obj("HammerModel" + i, models).AddComponent<MeshRenderer>();
        }
        // Hidden at build time, and every model inside it goes with it.
        models.SetActive(false);
        // Child 1: the hit box, moved by the swing clip (Program.Swing).
        GameObject hitBox = Obj("HitBox", hammerObject, HitBoxUp.x, HitBoxUp.y, HitBoxUp.z);
        // The scale multiplies the box size below, so the box measures 0.56 by 0.33 by 1.02 in the
        // hammer's space.
        hitBox.transform.localScale = new Vector3(0.7f, 0.55f, 0.85f);
        Box(hitBox, Vector3.zero, new Vector3(0.8f, 0.6f, 1.2f));
        // Child 2: the big hammer.
        GameObject bigHammer = Obj("BigHammer", hammerObject, 0f, 1.5f, 0f);
        bigHammer.AddComponent<MeshRenderer>();
        // Child 2 stays hidden, so child order here (models, hit box, big hammer) must not change
        // when adding children.
        bigHammer.SetActive(false);

        GameObject shadow = Obj("Shadow", lane);
        // Scale 5 on x and y enlarges every hammer's shadow sprite equally. The z of 1 leaves the
        // sprites flat.
        shadow.transform.localScale = new Vector3(5f, 5f, 1f);
        for (int i = 0; i < HammerCount; i++)
        {
            Obj("Shadow" + i, shadow).AddComponent<SpriteRenderer>();
        }
        // Hidden at build time along with all seventeen shadow sprites.
        shadow.SetActive(false);

        GameObject endObject = Obj("End", lane, 5.5f, 0f, 0f);
        // Centred on End, the box spans x 5.25 to 5.75, y -1 to 1 and z -1.5 to 1.5, so it covers
        // the full lane width.
        Box(endObject, Vector3.zero, new Vector3(0.5f, 2f, 3f));
        End end = endObject.AddComponent<End>();
        // End and Hammer are both given the rig, not the camera, so their shakes stay apart from
        // CameraShake's.
        end.cameraOb = cameraRig;

        GameObject hitParticle = Particle("HitParticle", lane);
        // The effects start hidden. The same hitParticle object is given to both PinManager and
        // Hammer below.
        hitParticle.SetActive(false);
        GameObject bombExplosion = Particle("BombExplosion", lane);
        bombExplosion.SetActive(false);
        GameObject brokenSprite = Obj("BrokenSprite", lane);
        brokenSprite.AddComponent<SpriteRenderer>();
        brokenSprite.SetActive(false);
        GameObject whackBroken = Obj("WhackBroken", lane);
        With<Image>("Crack", Obj("Cracks", whackBroken));
        whackBroken.SetActive(false);
        ParticleEffects failEffect = With<ParticleEffects>("FailEffect", lane);
        // The array is filled while FailEffect is still active and the object is hidden only
        // afterwards, so both systems are held even though hidden.
        failEffect.ps = new ParticleSystem[] { Particle("Dust", failEffect.gameObject).GetComponent<ParticleSystem>(), Particle("Chips", failEffect.gameObject).GetComponent<ParticleSystem>() };
        failEffect.gameObject.SetActive(false);
        // These two renderers have no particle system of their own; they are only handed to
        // PinManager as ps1 and ps2.
        MeshRenderer ps1 = With<MeshRenderer>("PlatformParticles1", lane);
        MeshRenderer ps2 = With<MeshRenderer>("PlatformParticles2", lane);

        // COLOR: the popup naming this round's pin colour, one child per COLOR_MODE_PIN in order.
        string[] colourNames = Enum.GetNames(typeof(COLOR_MODE_PIN));
        // Sits above End's x of 5.5 at (5, 3) in lane space.
        GameObject colorModePopup = Obj("ColorModePopup", lane, 5f, 3f, 0f);
        // Sign i, colorModeSprites[i] and pinPrefs[i] are all made from colourNames[i], so the
        // three line up by index.
        Sprite[] colorModeSprites = new Sprite[colourNames.Length];
        for (int i = 0; i < colourNames.Length; i++)
        {
            colorModeSprites[i] = Art(colourNames[i]);
            SpriteRenderer sign = With<SpriteRenderer>(colourNames[i], colorModePopup);
            sign.sprite = colorModeSprites[i];
            // Each sign starts hidden as well as the popup, so showing the popup alone shows no
            // colour.
            sign.gameObject.SetActive(false);
        }
        colorModePopup.SetActive(false);

        // The tutorial's trigger under the hammer (shown only in the tutorial).
        GameObject tutorial = Obj("Tutorial", lane);
        // At the hammer's x of 1.5, its box spans x 1.2 to 1.8 and y -0.1 to 0.5.
        GameObject tutorialCollider = Obj("TutorialCollider", tutorial, 1.5f, 0.2f, 0f);
        Box(tutorialCollider, Vector3.zero, new Vector3(0.6f, 0.6f, 1.2f));
        tutorialCollider.AddComponent<TutorialCollider>();
        tutorial.SetActive(false);

        // SHUFFLE: three strips of platforms, the first under the hammer's SHUFFLE place (x 1).
        GameObject shuffleLane = Obj("ShuffleLane", lane, 1f, 0f, 0f);
        GameObject platformManagerObject = Obj("PlatformManager", shuffleLane);
        PlatformManager platformManager = platformManagerObject.AddComponent<PlatformManager>();
        // The list must exist before Strip results are added to it; the field starts empty here.
        platformManager.platforms = new List<HorizontalItemList>();
        for (int k = 0; k < 3; k++)
        {
            // Strip k sits at local (-1.2k, 0, 2k), so in lane space the strips are at x 1, -0.2
            // and -1.4 and z 0, 2 and 4.
            platformManager.platforms.Add(Strip("Strip" + k, platformManagerObject, -1.2f * k, 2f * k));
        }
        // The whole SHUFFLE setup starts hidden, strips included.
        platformManagerObject.SetActive(false);

        // ---- the lane's prefabs ------------------------------------------------------------
        GameObject pinPrefab = Pin("Pin");
        GameObject[] pinPrefs = new GameObject[colourNames.Length];
        for (int i = 0; i < colourNames.Length; i++)
        {
            pinPrefs[i] = Pin(colourNames[i]);
        }
        // Both get the Pin layer but their own tag, "Bottle" and "Bulb", so the tags must exist in
        // the project.
        GameObject bottlePrefab = Breakable("Bottle", 0.365f, true);
        GameObject bulbPrefab = Breakable("Bulb", 0.48f, false);
        // Spikes get a flat box only 0.16 high. Star, powerup and life share a 0.4 cube, each on
        // its own layer.
        GameObject spikesPrefab = Item("Spikes", spikesLayer, new Vector3(0.6f, 0.16f, 0.6f));
        GameObject starPrefab = Item("Star", starLayer, new Vector3(0.4f, 0.4f, 0.4f));
        GameObject powerupPrefab = Item("Powerup", powerupLayer, new Vector3(0.4f, 0.4f, 0.4f));
        GameObject lifePrefab = Item("Life", lifeLayer, new Vector3(0.4f, 0.4f, 0.4f));

        // MIX: an item rises from a hole at y -1.4; the hole's ground (child 0, on the Platform
        // layer) is at lane level, its skins one per platform; child 1 shows it broken.
        GameObject holePrefab = Obj("Hole");
        GameObject ground = Obj("Ground", holePrefab);
        ground.layer = platformLayer;
        // With the hole at y -1.4, the ground box's centre is at -1.4 + 1.5 = 0.1, so it spans y 0
        // to 0.2.
        Box(ground, new Vector3(0f, 1.5f, 0f), new Vector3(0.8f, 0.2f, 1f));
        for (int i = 0; i < PlatformCount; i++)
        {
            Obj("HoleSkin" + i, ground).AddComponent<MeshRenderer>();
        }
        // Child 1, hidden until the hole shows as broken.
        Obj("Broken", holePrefab).SetActive(false);
        Host.MakePrefab(holePrefab);

        // These three are made at the root, not under the lane, and go to PinManager as templates
        // for later effects.
        GameObject starParticle = Particle("StarParticle", null);
        GameObject pwParticle = Particle("PowerupParticle", null);
        GameObject lifeParticle = Particle("LifeParticle", null);
        Host.MakePrefab(starParticle);
        Host.MakePrefab(pwParticle);
        Host.MakePrefab(lifeParticle);

        // ---- the screen --------------------------------------------------------------------
        GameObject canvas = Obj("Canvas");

        // In-game HUD.
        GameObject rubyBar = Obj("RubyBar", canvas, -250f, 560f, 0f);
        With<Image>("RubyIcon", rubyBar);
        Text rubyScore = Label("RubyScore", rubyBar, "0");
        // Parented to the canvas, not the ruby bar, and moved to y 450 after creation because
        // Label has no z argument.
        Text gamePlayScore = Label("GamePlayScore", canvas, "0");
        gamePlayScore.transform.localPosition = new Vector3(0f, 450f, 0f);
        gamePlayScore.gameObject.SetActive(false);

        GameObject timeBarHolder = Obj("TimeBarHolder", canvas, 0f, 520f, 0f);
        timeBarHolder.AddComponent<RectTransform>();
        Image timeBar = With<Image>("TimeBar", timeBarHolder);
        timeBar.gameObject.AddComponent<RectTransform>();
        timeBar.color = new Color(0.2f, 0.8f, 0.3f, 1f);
        // It starts at 0.775 of full, with the bar and its holder hidden until play.
        timeBar.fillAmount = 0.775f;
        timeBar.gameObject.SetActive(false);
        timeBarHolder.SetActive(false);

        GameObject tapHand = Obj("TapHand", canvas);
        tapHand.AddComponent<Image>();
        tapHand.SetActive(false);
        GameObject dontTapHand = Obj("DontTapHand", canvas);
        dontTapHand.AddComponent<Image>();
        dontTapHand.SetActive(false);

        GameObject lifeUI = Obj("LifeUI", canvas, -275f, 464f, 0f);
        lifeUI.AddComponent<Image>();
        lifeUI.AddComponent<Animator>();
        // Image, Animator and ZoomAnim share one object, which stays hidden until play.
        lifeUI.AddComponent<ZoomAnim>();
        lifeUI.SetActive(false);

        GameObject questButton = Obj("QuestButton", canvas);
        questButton.AddComponent<Image>();
        questButton.SetActive(false);
        GameObject bonusButton = Obj("BonusButton", canvas);
        bonusButton.AddComponent<Image>();
        bonusButton.SetActive(false);
        GameObject revivalButton = Obj("RevivalButton", canvas);
        revivalButton.AddComponent<Image>();
        GameObject revivalStar = Obj("RevivalStar", revivalButton);
        revivalStar.AddComponent<Image>();
        // Revival's star and video children both start hidden, as does the button itself.
        revivalStar.SetActive(false);
        GameObject revivalVideo = Obj("RevivalVideo", revivalButton);
        revivalVideo.AddComponent<Image>();
        revivalVideo.SetActive(false);
        revivalButton.SetActive(false);
        GameObject questRewardParticle = Particle("QuestRewardParticle", canvas);
        questRewardParticle.SetActive(false);

        // Home screen.
        GameObject home = Obj("HomeItems", canvas);
        HomeItems homeItems = home.AddComponent<HomeItems>();
        // Each HomeItems field is the object just made, and the panels below are filled by later
        // sections.
        homeItems.title = Obj("Title", home, 0f, 350f, 0f);
        homeItems.title.AddComponent<Image>();
        homeItems.play = Obj("Play", home, 0f, -300f, 0f);
        homeItems.play.AddComponent<Image>();
        homeItems.listLeft = Obj("ListLeft", home, -300f, 0f, 0f);
        Button("ShopButton", homeItems.listLeft);
        GameObject modesButton = Button("ModesButton", homeItems.listLeft);
        // Starts empty. PinManager gets it at the end of Build as modeName.
        Text modeName = Label("ModeName", modesButton, "");
        Button("StatButton", homeItems.listLeft);
        homeItems.listRight = Obj("ListRight", home, 300f, 0f, 0f);
        Button("LeaderboardButton", homeItems.listRight);
        Button("AchievementButton", homeItems.listRight);
        Button("ShareButton", homeItems.listRight);
        Button("RateButton", homeItems.listRight);
        homeItems.characterPanel = Obj("CharacterPanel", home, -250f, -450f, 0f);
        homeItems.incentivePanel = Obj("IncentivePanel", home, 250f, -450f, 0f);
        homeItems.settingsBar = Obj("SettingsBar", home, 300f, 500f, 0f);
        homeItems.goalBar = Obj("GoalBar", home, 0f, 200f, 0f);
        homeItems.goalBar.AddComponent<Image>();

        GameObject scoreHandlerObject = Obj("ScoreHandler", home);
        ScoreHandler scoreHandler = scoreHandlerObject.AddComponent<ScoreHandler>();
        // The balance label and its shadow are siblings. The shadow starts hidden.
        scoreHandler.star = Label("Balance", scoreHandlerObject, "0");
        scoreHandler.starShadow = Label("BalanceShadow", scoreHandlerObject, "0");
        scoreHandler.starShadow.gameObject.SetActive(false);
        scoreHandler.highScore = Label("BestScore", scoreHandlerObject, "0");
        With<Image>("BestIcon", scoreHandler.highScore.gameObject);
        With<Image>("BestGlow", scoreHandler.highScore.gameObject);
        scoreHandler.score = Label("LastScore", scoreHandlerObject, "0");

        // Settings (ListButton opens BonusCurrency's settings options).
        GameObject listButton = Obj("ListButton", homeItems.settingsBar);
        listButton.AddComponent<Image>();
        listButton.AddComponent<ListButton>();
        // In canvas space, settings options sit at (500, 400) and the Facebook options at (-100,
        // 400), added to the settings bar's (300, 500).
        GameObject settingsOption = Obj("SettingsOption", homeItems.settingsBar, 200f, -100f, 0f);
        GameObject music = Button("MusicButton", settingsOption);
        GameObject language = Button("LanguageButton", settingsOption);
        GameObject fbOption = Obj("FBOption", homeItems.settingsBar, -400f, -100f, 0f);
        GameObject likeButton = Obj("LikeButton", fbOption);
        With<Image>("Image", likeButton);
        GameObject shareFbButton = Obj("ShareFBButton", fbOption);
        With<Image>("Image", shareFbButton);

        // Bonus currency: the incentive buttons and the random unlock.
        GameObject bonusObject = Obj("BonusCurrency", canvas);
        BonusCurrency bonusCurrency = bonusObject.AddComponent<BonusCurrency>();
        bonusCurrency.freeButton = Button("FreeButton", homeItems.incentivePanel);
        bonusCurrency.watchAdButton = Button("WatchAdButton", homeItems.incentivePanel);
        bonusCurrency.successButton = Button("SuccessButton", homeItems.incentivePanel);
        bonusCurrency.successButton80 = Button("SuccessButton80", homeItems.incentivePanel);
        bonusCurrency.successParticle = Particle("SuccessParticle", homeItems.incentivePanel).GetComponent<ParticleSystem>();
        bonusCurrency.successParticle80 = Particle("SuccessParticle80", homeItems.incentivePanel).GetComponent<ParticleSystem>();
        bonusCurrency.unlockCharacterButton = Button("UnlockCharacterButton", homeItems.characterPanel);
        With<Image>("Character", bonusCurrency.unlockCharacterButton);
        With<Image>("Price", bonusCurrency.unlockCharacterButton);
        With<Image>("Glow", bonusCurrency.unlockCharacterButton);
        // The unlock button and the unlock-success group both start hidden.
        bonusCurrency.unlockCharacterButton.SetActive(false);
        bonusCurrency.characterUnlockSuccess = Obj("CharacterUnlockSuccess", homeItems.characterPanel);
        bonusCurrency.characterImage = With<Image>("CharacterImage", bonusCurrency.characterUnlockSuccess);
        bonusCurrency.characterUnclockSuccesParticle = Particle("UnlockParticle", bonusCurrency.characterUnlockSuccess).GetComponent<ParticleSystem>();
        bonusCurrency.characterUnlockSuccess.SetActive(false);
        bonusCurrency.likeButton = likeButton;
        bonusCurrency.shareButton = shareFbButton;
        bonusCurrency.music = music;
        bonusCurrency.language = language;
        // These two are stored as Transforms, not GameObjects like the buttons above.
        bonusCurrency.fbOption = fbOption.transform;
        bonusCurrency.settingsOption = settingsOption.transform;

        // The new-update popup of a first start on each version.
        GameObject newUpdateObject = Obj("NewUpdate", canvas);
        NewUpdate newUpdate = newUpdateObject.AddComponent<NewUpdate>();
        GameObject background = Obj("Background", newUpdateObject);
        Image blackLayer = background.AddComponent<Image>();
        GameObject components = Obj("Components", newUpdateObject);
        GameObject box = Obj("Box", components);
        RectTransform boxRect = box.AddComponent<RectTransform>();
        Image light = With<Image>("Light", box);
        Text updateTitle = Label("UpdateTitle", box, "NEW UPDATE");
        Text updateMessage = Label("UpdateMessage", box, "Thanks for updating! Here is a gift for you.");
        GameObject giftBox = Obj("GiftBox", box);
        giftBox.AddComponent<Image>();
        // These go through Compose.Set by field name, which also reaches private fields and base
        // classes. A name that matches no field throws MissingFieldException, so they must follow
        // the NewUpdate declarations exactly.
        Set(newUpdate, "UITitle", updateTitle);
        Set(newUpdate, "UIMessage", updateMessage);
        Set(newUpdate, "components", components);
        Set(newUpdate, "componentRect", boxRect);
        Set(newUpdate, "giftBox", giftBox);
        Set(newUpdate, "background", background);
        Set(newUpdate, "blackLayerRend", blackLayer);
        Set(newUpdate, "lightRend", light);
        // Passed as a boxed int, so the field's type must accept an int through reflection.
        Set(newUpdate, "freeCoins", 50);

        // ---- managers and services ---------------------------------------------------------
        GameObject managerObject = Obj("Manager");
        Manager manager = managerObject.AddComponent<Manager>();
        // Manager gets the HomeItems object, not the HomeItems component, plus the canvas as its
        // menu canvas.
        manager.homeItems = home;
        manager.menuCanvas = canvas;
        manager.tutorial = tutorial;
        manager.revivalButton = revivalButton;
        manager.revivalStar = revivalStar;
        manager.revivalVideo = revivalVideo;
        manager.questRewardParticle = questRewardParticle;
        manager.platformManager = platformManager;
        manager.questButton = questButton;
        manager.bonusButton = bonusButton;

        ScoreManager scoreManager = Obj("ScoreManager").AddComponent<ScoreManager>();
        // Both labels are the in-game HUD labels made above: the hidden score and the ruby count.
        scoreManager.UIGamePlayScore = gamePlayScore;
        scoreManager.UIRubyScore = rubyScore;

        PurchaseScene.AddSoundManager();

        // These service scripts get no fields assigned here.
        Obj("SocialService").AddComponent<SocialService>();
        Obj("IStoreEvents").AddComponent<IStoreEvents>();
        Obj("AdScheme").AddComponent<AdScheme>();
        Obj("Permission").AddComponent<Permission>();
        Obj("PurchaseAnim").AddComponent<PurchaseAnim>();

        // The catalogue's items, one PlayerInfo each named by its id, for the random unlock and
        // SHUFFLE's platform skins.
        GameObject purchaseObject = Obj("PlayerPurchaseManager");
        PlayerPurchaseManager purchaseManager = purchaseObject.AddComponent<PlayerPurchaseManager>();
        purchaseManager.playerCharacterHolder = Obj("Items", purchaseObject);
        purchaseManager.currentJersey = new Jersey();
        purchaseManager.currentChar = new CharacterSprites();
        // Hammers fill indices 0 to 16 and platforms 17 to 29. Platform j is at 17 + j, e.g.
        // platform5 at 22, while its PlayerInfo.index stays 5.
        List<GameObject> items = new List<GameObject>();
        for (int i = 0; i < HammerCount; i++)
        {
            items.Add(ShopItem("hammer" + i, PType.HAMMER, i, purchaseManager.playerCharacterHolder));
        }
        for (int i = 0; i < PlatformCount; i++)
        {
            items.Add(ShopItem("platform" + i, PType.PLATFORM, i, purchaseManager.playerCharacterHolder));
        }
        // The list is copied to an array once every item has been added.
        purchaseManager.purchasableItems = items.ToArray();

        // ---- the lane's scripts ------------------------------------------------------------
        pinManager.minPin = 5;
        pinManager.platform = platform;
        pinManager.camera = cam;
        pinManager.timeBar = timeBar;
        pinManager.prefab = pinPrefab;
        pinManager.pinPrefs = pinPrefs;
        pinManager.bottlePref = bottlePrefab;
        pinManager.bulbPref = bulbPrefab;
        pinManager.spikesPref = spikesPrefab;
        pinManager.starPrefs = starPrefab;
        pinManager.pwPrefs = powerupPrefab;
        pinManager.lifePrefs = lifePrefab;
        pinManager.holePrefs = holePrefab;
        pinManager.bombExplosion = bombExplosion;
        pinManager.hitParticle = hitParticle;
        pinManager.tapHand = tapHand;
        pinManager.dontTapHand = dontTapHand;
        pinManager.starParticle = starParticle;
        pinManager.pwParticle = pwParticle;
        pinManager.lifeParticle = lifeParticle;
        pinManager.end = endObject;
        pinManager.colorModePopup = colorModePopup;
        pinManager.colorModeSprites = colorModeSprites;
        pinManager.modeName = modeName;
        pinManager.ps1 = ps1;
        pinManager.ps2 = ps2;
        pinManager.lightSrc = lightSrc.transform;
        // One colour per platform, e.g. i = 0 gives (0.3, 0.6, 0.9) and i = 12 gives (0.9, 0.6,
        // 0.3), shifting red up and blue down by 0.05 a step.
        pinManager.particleColor = new Color[PlatformCount];
        for (int i = 0; i < PlatformCount; i++)
        {
            pinManager.particleColor[i] = new Color(0.3f + 0.05f * i, 0.6f, 0.9f - 0.05f * i, 1f);
        }

        hammer.hammerAnimator = hammerAnimator;
        hammer.shadow = shadow;
        hammer.hitParticle = hitParticle;
        hammer.lifeUI = lifeUI;
        // A mask with just the Platform layer's bit, e.g. layer 8 gives 256, matching the lane
        // skins, the hole ground and the strip tops.
        hammer.layerMask = 1 << platformLayer;
        hammer.whackBroken = whackBroken.transform;
        hammer.pe = failEffect;
        hammer.brokenSprite = brokenSprite;
        // The same rig End holds, so both shake one object.
        hammer.cameraOb = cameraRig;
    }

    // ---- pieces --------------------------------------------------------------------------------

    /// <summary>A trigger box on the object.</summary>
    private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Triggers report contacts without pushing anything, so the lane items' Rigidbodies are
        // not knocked about by the hammer or End.
        box.isTrigger = true;
        box.center = center;
        box.size = size;
        return box;
    }

    private static GameObject Button(string name, GameObject parent)
    {
        // A button here is only an Image with a placeholder sprite named after it; no Button
        // component is added.
        return Picture(name, parent).gameObject;
    }

    private static GameObject Particle(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        // The ParticleSystem is on the returned object, which is why callers use
        // GetComponent<ParticleSystem> when they need the system itself.
        go.AddComponent<ParticleSystem>();
        return go;
    }

    /// <summary>A lane item prefab: a trigger box, a Rigidbody (its mass is PinManager's state) and the
    /// model as child 0.</summary>
    private static GameObject Item(string name, int layer, Vector3 size)
    {
        GameObject item = Obj(name);
        // The layer goes on the root only. The Model child stays on the default layer.
        item.layer = layer;
        Box(item, Vector3.zero, size);
        item.AddComponent<Rigidbody>();
        Obj("Model", item).AddComponent<MeshRenderer>();
        // Build keeps the returned object and hands it to PinManager as a template.
        Host.MakePrefab(item);
        return item;
    }

    /// <summary>A pin prefab tagged "Pin"; its own MeshRenderer fades in VANISH.</summary>
    private static GameObject Pin(string name)
    {
        GameObject pin = Obj(name);
        // The tag must exist in the project's tag list, or setting it fails. Every pin prefab
        // shares it, whatever its name.
        pin.tag = "Pin";
        pin.layer = pinLayer;
        Box(pin, Vector3.zero, new Vector3(0.3f, 0.2f, 0.3f));
        pin.AddComponent<Rigidbody>();
        pin.AddComponent<MeshRenderer>();
        Host.MakePrefab(pin);
        return pin;
    }

    /// <summary>A bottle or bulb prefab: child 0 whole, child 1 broken with its pieces as child 0.
    /// The bottle's glass mesh is one level deeper (child 0 of child 0), as VANISH reads it.</summary>
    private static GameObject Breakable(string name, float height, bool bottle)
    {
        GameObject item = Obj(name);
        // The prefab's tag is its name, so callers may only pass names that exist as tags.
        item.tag = name;
        item.layer = pinLayer;
        Box(item, Vector3.zero, new Vector3(0.3f, 0.5f, 0.3f));
        item.AddComponent<Rigidbody>();
        GameObject whole = Obj("Whole", item);
        if (bottle)
        {
            Obj("Glass", whole).AddComponent<MeshRenderer>();
        }
        else
        {
            // A bulb's renderer is on Whole itself, while a bottle's is on Whole's Glass child.
            whole.AddComponent<MeshRenderer>();
        }
        GameObject broken = Obj("Broken", item);
        Obj("Pieces", broken).AddComponent<MeshRenderer>();
        // Child 1 starts hidden, so a new bottle or bulb shows whole.
        broken.SetActive(false);
        Host.MakePrefab(item);
        return item;
    }

    /// <summary>
    /// A SHUFFLE strip: HorizontalItemList with one SinglePlatform as child 0 (it clones three more).
    /// A pin's parent's parent is the strip; a platform skin's collider is three levels under the
    /// SinglePlatform (collider, skin, skins, SinglePlatform), as Hammer reads them.
    /// </summary>
    private static HorizontalItemList Strip(string name, GameObject parent, float x, float z)
    {
        GameObject strip = Obj(name, parent, x, 0f, z);
        HorizontalItemList list = strip.AddComponent<HorizontalItemList>();
        GameObject tile = Obj("SinglePlatform", strip);
        SinglePlatform single = tile.AddComponent<SinglePlatform>();

        // Sits at y 0.12 on the tile. Unlike the lane pins it has no Rigidbody.
        single.pin = Obj("Pin", tile, 0f, 0.12f, 0f);
        single.pin.tag = "Pin";
        single.pin.layer = pinLayer;
        Box(single.pin, Vector3.zero, new Vector3(0.3f, 0.2f, 0.3f));
        single.pin.AddComponent<MeshRenderer>();
        // Tnt uses the Spikes layer and sits lower (0.094) than star, life and powerup (0.22).
        single.tnt = ShuffleItem("Tnt", tile, spikesLayer, 0.094f);
        single.star = ShuffleItem("Star", tile, starLayer, 0.22f);
        single.life = ShuffleItem("Life", tile, lifeLayer, 0.22f);
        single.powerup = ShuffleItem("Powerup", tile, powerupLayer, 0.22f);
        // The pin is hidden here, and ShuffleItem hides each item, so a new tile shows no item.
        single.pin.SetActive(false);

        GameObject skins = Obj("Tiles", tile);
        for (int i = 0; i < PlatformCount; i++)
        {
            GameObject skin = Obj("Tile" + i, skins);
            skin.AddComponent<MeshRenderer>();
            GameObject top = Obj("Top", skin);
            top.layer = platformLayer;
            // Same top as the lane skins: centre -0.15 and height 0.2 give a top at -0.05, over a
            // 2.4 by 1.5 tile.
            Box(top, new Vector3(0f, -0.15f, 0f), new Vector3(2.4f, 0.2f, 1.5f));
        }
        // The Tiles holder goes in as crossyPlatform, so its child i is platform skin i.
        single.crossyPlatform = skins.transform;
        single.broken = With<SpriteRenderer>("Broken", tile);
        // The broken sprite is child 3 of the tile after Pin and the four items, Tiles and itself,
        // and it starts hidden.
        single.broken.gameObject.SetActive(false);
        return list;
    }

    private static GameObject ShuffleItem(string name, GameObject parent, int layer, float y)
    {
        GameObject item = Obj(name, parent, 0f, y, 0f);
        item.layer = layer;
        // Unlike Item, no Rigidbody is added. The item moves only with its tile.
        Box(item, Vector3.zero, new Vector3(0.4f, 0.3f, 0.4f));
        Obj("Model", item).AddComponent<MeshRenderer>();
        item.SetActive(false);
        return item;
    }

    /// <summary>A shop item as the random unlock reads it (inactive: its shop page is elsewhere).</summary>
    private static GameObject ShopItem(string id, PType type, int index, GameObject parent)
    {
        GameObject go = Obj(id, parent);
        PlayerInfo info = go.AddComponent<PlayerInfo>();
        info.myType = type;
        info.index = index;
        info.itemImage = Obj("ItemImage", go);
        // The item image's sprite is a placeholder named by the item's id, e.g. "hammer3".
        info.itemImage.AddComponent<Image>().sprite = Art(id);
        info.price = Obj("Price", go);
        info.price.AddComponent<Text>();
        info.bg = With<Image>("Bg", go);
        info.backdrop = With<Image>("Backdrop", go);
        // Locked gets no component; it is an empty object the PlayerInfo script holds.
        info.lockedItemImage = Obj("Locked", go);
        go.SetActive(false);
        return go;
    }
}
