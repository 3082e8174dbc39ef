using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "IncentiveWheel" scene: the fortune wheel that RotateFortuneWheel spins now and then (its
/// Rigidbody2D takes the torque), IncentiveWheel with the balance labels PurchaseAnim counts on,
/// and PurchaseAnim. Navigation and the popup are the ones kept from the Loading scene: reached by
/// Navigation.LoadLevel("IncentiveWheel") (GlobalData.LVL_FW); back returns to GamePlay.
/// </summary>
public static class IncentiveWheelScene
{
    public static void Build()
    {
        GameObject canvas = Compose.Obj("Canvas");
        Compose.Picture("Background", canvas);

        GameObject wheel = Compose.Picture("Wheel", canvas, 0, 50).gameObject;
        wheel.AddComponent<Rigidbody2D>();
        wheel.AddComponent<RotateFortuneWheel>();
        Compose.Picture("WheelPointer", canvas, 0, 420);

        // Balance at the top; the shadow label counts while PurchaseAnim runs, so it starts hidden.
        IncentiveWheel incentive = Compose.With<IncentiveWheel>("IncentiveWheel", canvas);
        GameObject balance = Compose.Obj("Balance", canvas, 250, 560);
        Compose.Picture("Ruby", balance, -80, 0);
        incentive.UIBalance = Compose.Label("UIBalance", balance, "0");
        incentive.UIBalanceShadow = Compose.Label("UIBalanceShadow", balance, "0");
        incentive.UIBalanceShadow.gameObject.SetActive(false);

        // The reusable components no game script names, placed where a reward
        // scene would hold them. Every Unity scene has its main camera (AllignScreenEdge reads it).
        GameObject cam = Compose.Obj("MainCamera", null, 0f, 0f, -10f);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // Light rays turning behind the wheel.
        Compose.With<ZRotation>("Rays", canvas).rotationSpeed = 30f;
        // The back button held to the left edge, the title to the top.
        Compose.With<AllignScreenEdge>("BackButton").se = AllignScreenEdge.ScreenEdge.Left;
        Compose.With<AllignScreenEdge>("TitleBar").se = AllignScreenEdge.ScreenEdge.Top;
        // Bursts over the wheel until a win is collected (Disable).
        CelebrationParticleSystem celebration = Compose.With<CelebrationParticleSystem>("Celebration", canvas);
        celebration.maxWaitForNextParticle = 0.5f;
        celebration.particleSystems = new ParticleSystem[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject burst = Compose.Obj("Burst" + i, celebration.gameObject);
            celebration.particleSystems[i] = burst.AddComponent<ParticleSystem>();
            burst.SetActive(false);
        }
        // The prizes as a paged strip: three "Cell" cards, one pagination dot each (Init).
        ScrollRectSnap snap = Compose.With<ScrollRectSnap>("PrizeStrip", canvas);
        snap.itemView = Compose.Obj("PrizeView", snap.gameObject, -130f);
        snap.itemView.AddComponent<RectTransform>();
        for (int i = 0; i < 3; i++)
        {
            GameObject cell = Compose.Obj("Prize" + i, snap.itemView);
            cell.tag = "Cell";
            cell.AddComponent<RectTransform>();
        }
        snap.center = Compose.Obj("PrizeCenter", snap.gameObject).AddComponent<RectTransform>();
        snap.pagination = Compose.Obj("Pagination", snap.gameObject, 0f, -200f);
        snap.dot = Compose.Obj("Dot");
        Compose.With<Image>("Image", snap.dot);
        Host.MakePrefab(snap.dot);
        snap.iView = Compose.With<RawImage>("PrizeImage", snap.gameObject);
        snap.iView.texture = new Texture2D(100, 100);
        // The wheel's art through SpriteResolver: HD and SD sheets in Resources.
        Host.AddResource("Sprites/wheel_hd", Compose.Art("wheel_hd"));
        Host.AddResource("Sprites/wheel_sd", Compose.Art("wheel_sd"));
        SpriteResolver resolver = wheel.AddComponent<SpriteResolver>();
        resolver.spriteName = "wheel";
        resolver.assetPath = "Sprites/wheel";
        resolver.resolutions = new System.Collections.Generic.List<SpriteResolution>
        {
            new SpriteResolution { suffix = "_sd", scale = 1f },
            new SpriteResolution { suffix = "_hd", scale = 2f },
        };

        Compose.With<PurchaseAnim>("PurchaseAnim");
    }
}
