/*
 * Tests the reusable components in a running round and in the IncentiveWheel scene, and builds the
 * ones no scene holds on objects made with Compose. Play starts the game, closes the first start's
 * popup and presses Play, and OpenWheel loads the wheel scene through Navigation. Time moves
 * through Host.Frame, Host.Run and Harness.Until, and the checks read component fields and printed
 * command output.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The reusable components: through the game where its scenes hold them; those no scene
/// holds are put on objects of the running game as a scene would hold them.
/// </summary>
public class ComponentTests
{
    private static bool Under(GameObject item)
    {
        // An item is under the hammer when it is active in the hierarchy, its collider is enabled
        // and it lies within 0.25 of x 1.5. For example, x 1.3 counts and x 1.2 does not.
        return item.activeInHierarchy && item.GetComponent<BoxCollider>().enabled && Mathf.Abs(item.transform.position.x - 1.5f) < 0.25f;
    }

    private static void Play()
    {
        Harness.Start();
        Harness.Command("click NewUpdate HideNotification"); // the first start's gift popup
        Harness.Command("click Manager PlayIsPressed");
        Assert.True(Harness.Until(() => GlobalData.isInGamePlay));
    }

    [Fact]
    public void TheCameraShakesOnSpikesStaysStillWhilePausedAndComesBackToRest()
    {
        Play();
        Assert.Equal(60, Application.targetFrameRate); // FPSHandler, in the Loading scene
        Transform cam = Camera.main.transform;
        Vector3 rest = cam.position;

        // "back" pauses the round, and the shake started now must leave the camera still until
        // Submit resumes it.
        Harness.Command("back");
        Assert.True(GlobalData.isInPause);
        cam.GetComponent<CameraShake>().ShakeCamera(0.2f, 0.1f, 0.004f); // as Hammer calls it
        Host.Run(0.5f);
        Assert.Equal(rest, cam.position);
        Harness.Command("click Notification Submit");
        Host.Frame();
        // The first frame after resuming already moves the camera, and 0.3 seconds later it is
        // back at rest.
        Assert.NotEqual(rest, cam.position);
        Host.Run(0.3f);
        Assert.Equal(rest, cam.position);

        // A small shake lasting longer than its decay fades out and stays at rest.
        Vector3 local = cam.localPosition;
        cam.GetComponent<CameraShake>().ShakeCamera(0.01f, 0.5f, 0.005f);
        Host.Run(0.1f);
        // The loop's increment runs Host.Frame after each check, so each of the ten assertions
        // sees a new frame.
        for (int f = 0; f < 10; f++, Host.Frame())
        {
            Assert.Equal(local, cam.localPosition);
        }

        PinManager lane = PinManager.Instance;
        Func<bool> other = () => lane.pinList.Concat(lane.starList).Any(Under);
        // Pins and stars under the hammer are tapped away until spikes stand there alone, for at
        // most 100 passes; the tap after the loop then lands on the spikes.
        for (int i = 0; i < 100 && !(lane.spikesList.Any(Under) && !other()); i++)
        {
            Assert.True(Harness.Until(() => other() || lane.spikesList.Any(Under)));
            if (other())
            {
                Harness.Command("tap");
            }
        }
        Harness.Command("tap");
        // Action2.DoShake (from CheckHit) moves it a few thousandths a frame; CameraShake this far.
        float farthest = 0f;
        for (int f = 0; f < 4; f++, Host.Frame())
        {
            farthest = Mathf.Max(farthest, (cam.position - rest).magnitude);
        }
        Assert.True(farthest > 0.05f);
    }

    [Fact]
    public void AMissPlaysTheHammersBreakEffectAndShakesTheCameraBackToItsPlace()
    {
        Play();
        Transform cam = Camera.main.transform;
        Vector3 rest = cam.position;
        ParticleEffects effect = Hammer.Instance.pe;
        Assert.False(effect.gameObject.activeSelf);

        // With nothing under the hammer this first tap is a miss.
        Harness.Command("tap");
        Assert.True(Harness.Until(() => effect.gameObject.activeSelf, 1));
        Assert.All(effect.ps, p => Assert.True(p.isPlaying));
        // The break effect is placed at the hammer shadow's local position.
        Assert.Equal(Hammer.Instance.shadow.transform.localPosition, effect.transform.localPosition);
        Host.Frame();
        Assert.NotEqual(rest, cam.position); // Action2.DoShake
        Host.Run(0.3f);
        Assert.Equal(rest, cam.position);
    }

    /// <summary>Loads the IncentiveWheel scene, where the reusable components stand.</summary>
    private static void OpenWheel()
    {
        Harness.Start();
        Harness.Command("click Navigation LoadLevel IncentiveWheel");
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "IncentiveWheel"));
    }

    [Fact]
    public void TheFortuneWheelSpinsNowAndThenAndTheBalanceCountsThere()
    {
        OpenWheel();
        Rigidbody2D wheel = Harness.Obj("Wheel").GetComponent<Rigidbody2D>();
        // Waits just over 5 seconds for the wheel's first turn.
        Assert.True(Harness.Until(() => wheel.transform.localEulerAngles.z != 0f, 5.1f));
        Assert.True(wheel.angularVelocity < 0); // clockwise
        float last = wheel.angularVelocity;
        // A kick is a frame whose angular velocity is more negative than the frame before, for
        // example -50 followed by -90, and one must come within 12.1 seconds.
        Assert.True(Harness.Until(() => { bool kicked = wheel.angularVelocity < last; last = wheel.angularVelocity; return kicked; }, 12.1f));

        Text main = IncentiveWheel.Instance.UIBalance, shadow = IncentiveWheel.Instance.UIBalanceShadow;
        Harness.Command("click PurchaseAnim GiveCurrency 60");
        Host.Run(0.2f);
        // While the balance counts up, the main label is hidden and the shadow label shows an
        // intermediate value.
        Assert.False(main.gameObject.activeSelf);
        Assert.InRange(int.Parse(shadow.text), 1, 59);
        Assert.True(Harness.Until(() => main.gameObject.activeSelf, 3));
        Assert.Equal("60", main.text);
        Harness.Command("click PurchaseAnim TakeCurrency 20");
        Assert.True(Harness.Until(() => main.gameObject.activeSelf, 3));
        Assert.Equal("40", main.text);
    }

    [Fact]
    public void TheWheelsEdgesHoldTheScreenTheRaysTurnAndTheCelebrationBurstsUntilDisabled()
    {
        OpenWheel();
        Transform rays = Harness.Obj("Rays").transform;
        float angle = rays.localEulerAngles.z;
        CelebrationParticleSystem celebration = Harness.Find<CelebrationParticleSystem>();
        Host.Run(2f);

        Vector3 cam = Camera.main.transform.position;
        // Half the visible width is the orthographic size times the aspect ratio; a size of 5 on a
        // 1080 by 1920 screen would give 5 × 1080 / 1920 = 2.8125.
        float half = Camera.main.orthographicSize * Screen.width / Screen.height;
        Assert.Equal(new Vector3(cam.x - half, 0f, cam.z), Harness.Obj("BackButton").transform.position); // Left keeps its y
        Assert.Equal(cam + Vector3.up * Camera.main.orthographicSize, Harness.Obj("TitleBar").transform.position);
        // Two seconds of turning adds 60 degrees, wrapped by % 360, so a start at 330 expects 30;
        // the last argument compares to 0 decimal places.
        Assert.Equal((angle + 60f) % 360f, rays.localEulerAngles.z, 0); // 30 degrees a second
        Vector3[] spots = celebration.particleSystems.Where(p => p.gameObject.activeSelf && p.isPlaying).Select(p => p.transform.localPosition).ToArray();
        // At least two playing bursts, at different spots, show that they are placed separately.
        Assert.True(spots.Length >= 2 && spots[0] != spots[1]);
        Assert.All(spots, s => Assert.True(s.x >= -1f && s.x <= 1f && s.y >= 0f && s.y <= 2f));

        celebration.Disable();
        Assert.True(Harness.Until(() => !celebration.gameObject.activeSelf, 1.5f));
        Assert.All(celebration.particleSystems, p => Assert.False(p.gameObject.activeSelf));
    }

    [Fact]
    public void ThePrizeStripSpacesTheCellsAndCentresTheNearestWithItsDot()
    {
        OpenWheel();
        ScrollRectSnap snap = Harness.Find<ScrollRectSnap>();
        // The cells are collected before Init, so the first assertion shows that Init keeps them
        // in the same order.
        GameObject[] cells = snap.itemView.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        snap.Init();

        Assert.Equal(cells, snap.items);
        Assert.Equal(new[] { 0f, 150f, 300f }, cells.Select(c => c.transform.localPosition.x));
        Assert.Equal(3, snap.pagination.transform.childCount);
        Host.Run(1f);
        // The strip at -150 centres the second cell, which sits at 150, and only the second
        // pagination dot takes the highlight colour.
        Assert.Equal(-150f, snap.itemView.transform.localPosition.x, 0); // Prize1 was the nearest
        Color off = Colors.RGB(234, 234, 234);
        Assert.Equal(new[] { off, Colors.RGB(26, 188, 156), off }, snap.pagination.transform.Cast<Transform>().Select(d => d.Find("Image").GetComponent<Image>().color));
    }

    [Fact]
    public void TheWheelsSpriteResolverLoadsTheHdSpriteAndForcesEither()
    {
        OpenWheel();
        SpriteResolver wheel = Harness.Find<SpriteResolver>();
        Func<string> shown = () => wheel.GetComponent<Image>().sprite.name;

        Assert.Equal("wheel_hd", shown());
        wheel.ForceSD();
        Assert.Equal("wheel_sd", shown());
        wheel.ForceHD();
        Assert.Equal("wheel_hd", shown());
    }

    [Fact]
    public void InputSystemAxisIsOneInsideWithSnapAndRampsWithout()
    {
        Harness.Start();
        // The horizontal rectangle is the left half (x 0 to 540) at full height, and the vertical
        // one is the top half (y 960 to 1920). (100, 1500) lies in both, and (900, 100) lies in
        // neither.
        Vector2 inside = new Vector2(100f, 1500f), outside = new Vector2(900f, 100f);
        Func<bool, InputSystem> input = snap =>
        {
            InputSystem i = Compose.With<InputSystem>("Input");
            i.axisHor = new[] { new Rect(0f, 0f, 540f, 1920f) };
            i.axisVert = new[] { new Rect(0f, 960f, 1080f, 960f) };
            i.snap = snap;
            Host.Frame(); // Start
            return i;
        };
        Func<InputSystem, Vector2, InputSystem.Axis, float> axis = (i, at, a) =>
        {
            // The touch is set before GetAxis and the frame runs after it, so each reading sees
            // that touch within the same frame.
            Host.Touch(new Touch { position = at });
            float value = i.GetAxis(a);
            Host.Frame();
            return value;
        };

        InputSystem snapped = input(true);
        Assert.Equal(1f, axis(snapped, inside, InputSystem.Axis.Hor));
        Assert.Equal(1f, axis(snapped, inside, InputSystem.Axis.Vert));
        Assert.Equal(0f, axis(snapped, outside, InputSystem.Axis.Vert));

        InputSystem ramp = input(false);
        float second = 0f;
        for (int f = 0; f < 60; f++)
        {
            second = axis(ramp, inside, InputSystem.Axis.Hor);
        }
        Assert.Equal(0.5f, second, 2); // 0.5 a second
        // Touching outside the rectangle makes the ramped value fall back.
        Assert.True(axis(ramp, outside, InputSystem.Axis.Hor) < second);

        // One finger on each control: the second touch holds the vertical axis.
        InputSystem both = input(true);
        // (100, 100) lies only in the horizontal rectangle and (900, 1500) only in the vertical
        // one.
        Host.Touch(new Touch { position = new Vector2(100f, 100f) });
        Assert.Equal(1f, axis(both, new Vector2(900f, 1500f), InputSystem.Axis.Vert));
    }

    [Fact]
    public void TransformServiceTweensCallBackAndTheShakeDiesDownThenReturns()
    {
        Harness.Start();
        GameObject go = Compose.Obj("Tweened", null, 3f, 4f, 5f);
        Image image = go.AddComponent<Image>();
        Text text = Compose.With<Text>("Label");
        int done = 0;
        TransformService.Move(go.transform, new Vector3(1f, 2f, 3f), 0.5f, d => done++);
        TransformService.Rotate(go.transform, Quaternion.Euler(0f, 0f, 90f), 0.5f);
        TransformService.Zoom(go.transform, new Vector3(2f, 2f, 2f), 0.5f);
        TransformService.Fade(image, 0f, 0.5f);
        TransformService.ChangeColor(text, new Color(1f, 0f, 0f, 1f), 0.5f, d => done++);
        TransformService.Delay(Manager.Instance, 0.5f, d => done++);
        // At 0.25 seconds none of the 0.5-second tweens has finished; after 0.55 seconds the three
        // callbacks from Move, ChangeColor and Delay have each run once.
        Host.Run(0.25f);
        Assert.Equal(0, done);
        Host.Run(0.3f);
        Assert.Equal(3, done);
        Assert.Equal(new Vector3(1f, 2f, 3f), go.transform.localPosition);
        Assert.Equal(90f, go.transform.localEulerAngles.z, 1);
        Assert.Equal(new Vector3(2f, 2f, 2f), go.transform.localScale);
        Assert.Equal(0f, image.color.a);
        Assert.Equal(new Color(1f, 0f, 0f, 1f), text.color);
        // No TransformService component stays on the object once its tweens finish.
        Assert.Empty(go.GetComponents<TransformService>());

        GameObject shaken = Compose.Obj("Shaken", null, 3f, 4f, 5f);
        Vector3? atEnd = null;
        TransformService.Shake(shaken.transform, 2f, 0.5f, 10f, d => atEnd = shaken.transform.localPosition);
        Host.Run(1f);
        // After one second the object has been moved away from its start.
        Assert.NotEqual(new Vector3(3f, 4f, 5f), shaken.transform.localPosition);
        Assert.True(Harness.Until(() => atEnd.HasValue, 1.5f));
        // Died down to the shake's centre, local (0, 0) (not so with the progress divided twice).
        Assert.Equal(new Vector3(0f, 0f, 5f), atEnd.Value);
        // About 2.1 seconds after the shake dies down, the object stands at its start (3, 4, 5)
        // again.
        Host.Run(2.1f);
        Assert.Equal(new Vector3(3f, 4f, 5f), shaken.transform.localPosition);
    }
}
