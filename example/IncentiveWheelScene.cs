using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "IncentiveWheel" scene: the fortune wheel that RotateFortuneWheel spins now and then (its
/// Rigidbody2D takes the torque), IncentiveWheel with the balance labels PurchaseAnim counts on,
/// PurchaseAnim and the popup. Navigation is the one kept from the Loading scene: reached by
/// Navigation.LoadLevel("IncentiveWheel") (GlobalData.LVL_FW); back returns to GamePlay.
/// </summary>
public static class IncentiveWheelScene
{
    public static void Build()
    {
        GameObject canvas = Compose.Obj("Canvas");
        PurchaseScene.Picture("Background", canvas);

        GameObject wheel = PurchaseScene.Picture("Wheel", canvas, 0, 50).gameObject;
        wheel.AddComponent<Rigidbody2D>();
        wheel.AddComponent<RotateFortuneWheel>();
        PurchaseScene.Picture("WheelPointer", canvas, 0, 420);

        // Balance at the top; the shadow label counts while PurchaseAnim runs, so it starts hidden.
        IncentiveWheel incentive = Compose.With<IncentiveWheel>("IncentiveWheel", canvas);
        GameObject balance = Compose.Obj("Balance", canvas, 250, 560);
        PurchaseScene.Picture("Ruby", balance, -80, 0);
        incentive.UIBalance = PurchaseScene.Label("UIBalance", balance, "0");
        incentive.UIBalanceShadow = PurchaseScene.Label("UIBalanceShadow", balance, "0");
        incentive.UIBalanceShadow.gameObject.SetActive(false);

        Compose.With<PurchaseAnim>("PurchaseAnim");
        // Navigation's back key reads Notification.Notify.canvas in every scene: the popup is here too.
        PurchaseScene.AddNotification(canvas);
    }
}
