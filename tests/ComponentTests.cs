using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The reusable components (issue 9): through the game where its scenes hold them; those no scene
/// holds are put on objects of the running game as a scene would hold them.
/// </summary>
public class ComponentTests
{
    private static bool Under(GameObject item)
    {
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
        Vector3 rest = cam.localPosition;

        Harness.Command("back");
        Assert.True(GlobalData.isInPause);
        cam.GetComponent<CameraShake>().ShakeCamera(0.2f, 0.1f, 0.004f); // as Hammer calls it
        Host.Run(0.5f);
        Assert.Equal(rest, cam.localPosition);
        Harness.Command("click Notification Submit");
        Host.Frame();
        Assert.NotEqual(rest, cam.localPosition);
        Host.Run(0.3f);
        Assert.Equal(rest, cam.localPosition);

        PinManager lane = PinManager.Instance;
        Func<bool> other = () => lane.pinList.Concat(lane.starList).Any(Under);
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
            farthest = Mathf.Max(farthest, (cam.localPosition - rest).magnitude);
        }
        Assert.True(farthest > 0.05f);
    }

    [Fact]
    public void AMissPlaysTheHammersBreakEffectAndShakesTheCameraBackToItsPlace()
    {
        Play();
        Transform cam = Camera.main.transform;
        Vector3 rest = cam.localPosition;
        ParticleEffects effect = Hammer.Instance.pe;
        Assert.False(effect.gameObject.activeSelf);

        Harness.Command("tap");
        Assert.True(Harness.Until(() => effect.gameObject.activeSelf, 1));
        Assert.All(effect.ps, p => Assert.True(p.isPlaying));
        Assert.Equal(Hammer.Instance.shadow.transform.localPosition, effect.transform.localPosition);
        Host.Frame();
        Assert.NotEqual(rest, cam.localPosition); // Action2.DoShake
        Host.Run(0.3f);
        Assert.Equal(rest, cam.localPosition);
    }

    [Fact]
    public void TheFortuneWheelSpinsNowAndThenAndTheBalanceCountsThere()
    {
        Harness.Start();
        Harness.Command("click Navigation LoadLevel IncentiveWheel");
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "IncentiveWheel"));
        Rigidbody2D wheel = Harness.Obj("Wheel").GetComponent<Rigidbody2D>();
        Assert.True(Harness.Until(() => wheel.transform.localEulerAngles.z != 0f, 5.1f));
        Assert.True(wheel.angularVelocity < 0); // clockwise
        float last = wheel.angularVelocity;
        Assert.True(Harness.Until(() => { bool kicked = wheel.angularVelocity < last; last = wheel.angularVelocity; return kicked; }, 12.1f));

        Text main = IncentiveWheel.Instance.UIBalance, shadow = IncentiveWheel.Instance.UIBalanceShadow;
        Harness.Command("click PurchaseAnim GiveCurrency 60");
        Host.Run(0.2f);
        Assert.False(main.gameObject.activeSelf);
        Assert.InRange(int.Parse(shadow.text), 1, 59);
        Assert.True(Harness.Until(() => main.gameObject.activeSelf, 3));
        Assert.Equal("60", main.text);
        Harness.Command("click PurchaseAnim TakeCurrency 20");
        Assert.True(Harness.Until(() => main.gameObject.activeSelf, 3));
        Assert.Equal("40", main.text);
    }

    [Fact]
    public void SharedPreferenceSavesForTheNextStartAndADoneButtonIsGreyed()
    {
        Harness.Start();
        SharedPreference.SetBool(BonusCurrency.FB_LIKED, true);
        SharedPreference.SetValue("plays", 7);
        Harness.Start(Harness.Prefs);
        Assert.True(SharedPreference.GetBool(BonusCurrency.FB_LIKED));
        Assert.False(SharedPreference.GetBool(BonusCurrency.FB_SHARED));
        Assert.Equal(7, SharedPreference.GetValue("plays"));
        // BonusCurrency greys the liked button with Colors.Alpha (0 to 255).
        Func<GameObject, float> alpha = b => b.transform.Find("Image").GetComponent<Image>().color.a;
        Assert.Equal(100f / 255f, alpha(BonusCurrency.Instance.likeButton), 3);
        Assert.Equal(1f, alpha(BonusCurrency.Instance.shareButton));
    }

    [Fact]
    public void ScreenEdgesAndZRotation()
    {
        Harness.Start();
        Vector3 cam = Camera.main.transform.position;
        float half = Camera.main.orthographicSize * Screen.width / Screen.height;
        Vector3[] expected = { new Vector3(cam.x - half, 1f, cam.z), new Vector3(cam.x + half, 1f, cam.z), cam + Vector3.down * 5f, cam + Vector3.up * 5f };
        AllignScreenEdge[] edges = Enumerable.Range(0, 4).Select(e => Compose.With<AllignScreenEdge>("Edge" + e)).ToArray();
        for (int e = 0; e < 4; e++)
        {
            edges[e].transform.position = new Vector3(9f, 1f, 9f);
            edges[e].se = (AllignScreenEdge.ScreenEdge)e; // Left, Right, Bottom, Top
        }
        ZRotation spin = Compose.With<ZRotation>("Rays");
        spin.rotationSpeed = 45f;
        Host.Run(1f);
        Assert.Equal(expected, edges.Select(a => a.transform.position));
        Assert.Equal(45f, spin.transform.localEulerAngles.z, 0);
    }

    [Fact]
    public void CelebrationBurstsAtRandomSpotsUntilDisabledThenSwitchesOff()
    {
        Harness.Start();
        CelebrationParticleSystem celebration = Compose.With<CelebrationParticleSystem>("Celebration");
        celebration.maxWaitForNextParticle = 0.25f;
        celebration.particleSystems = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject burst = Compose.Obj("Burst" + i, celebration.gameObject);
            burst.SetActive(false);
            return burst.AddComponent<ParticleSystem>();
        }).ToArray();

        Host.Run(2f);
        Vector3[] spots = celebration.particleSystems.Where(p => p.gameObject.activeSelf && p.isPlaying).Select(p => p.transform.localPosition).ToArray();
        Assert.True(spots.Length >= 2 && spots[0] != spots[1]);
        Assert.All(spots, s => Assert.True(s.x >= -1f && s.x <= 1f && s.y >= 0f && s.y <= 2f));

        celebration.Disable();
        Assert.True(Harness.Until(() => !celebration.gameObject.activeSelf, 1.5f));
        Assert.All(celebration.particleSystems, p => Assert.False(p.gameObject.activeSelf));
    }

    [Fact]
    public void ScrollRectSnapSpacesTheCellsAndCentresTheNearestWithItsDot()
    {
        Harness.Start();
        ScrollRectSnap snap = Compose.With<ScrollRectSnap>("Snap");
        snap.itemView = Compose.Obj("ItemView", null, -130f);
        snap.itemView.AddComponent<RectTransform>();
        GameObject[] cells = Enumerable.Range(0, 3).Select(i => Compose.Obj("Cell" + i, snap.itemView)).ToArray();
        foreach (GameObject cell in cells)
        {
            cell.tag = "Cell";
            cell.AddComponent<RectTransform>();
        }
        Compose.Obj("Title", snap.itemView);
        snap.dot = Compose.Obj("Dot");
        Compose.With<Image>("Image", snap.dot);
        Host.MakePrefab(snap.dot);
        snap.center = Compose.Obj("Center").AddComponent<RectTransform>();
        snap.pagination = Compose.Obj("Pagination");
        snap.iView = Compose.With<RawImage>("IView");
        snap.iView.texture = new Texture2D(100, 100);
        snap.Init();

        Assert.Equal(cells, snap.items);
        Assert.Equal(new[] { 0f, 150f, 300f }, cells.Select(c => c.transform.localPosition.x));
        Assert.Equal(3, snap.pagination.transform.childCount);
        Host.Run(1f);
        Assert.Equal(-150f, snap.itemView.transform.localPosition.x, 0); // Cell1 was the nearest
        Color off = Colors.RGB(234, 234, 234);
        Assert.Equal(new[] { off, Colors.RGB(26, 188, 156), off }, snap.pagination.transform.Cast<Transform>().Select(d => d.Find("Image").GetComponent<Image>().color));
    }

    [Fact]
    public void SpriteResolverLoadsTheHdSpriteFallsBackAndForces()
    {
        Harness.Start();
        Host.AddResource("Sprites/ui_hd", Compose.Art("moon_hd"));
        Host.AddResource("Sprites/ui_hd", Compose.Art("star_hd"));
        Host.AddResource("Sprites/ui_sd", Compose.Art("star_sd"));
        SpriteResolution sd = new SpriteResolution { suffix = "_sd", scale = 1f }, hd = new SpriteResolution { suffix = "_hd", scale = 2f };
        Func<SpriteResolution[], SpriteResolver> star = list =>
        {
            GameObject go = Compose.Obj("Star");
            go.SetActive(false);
            go.AddComponent<Image>();
            SpriteResolver r = go.AddComponent<SpriteResolver>();
            r.spriteName = "star";
            r.assetPath = "Sprites/ui";
            r.resolutions = list.ToList();
            go.SetActive(true); // Awake loads
            return r;
        };
        Func<SpriteResolver, string> shown = r => r.GetComponent<Image>().sprite?.name;

        SpriteResolver both = star(new[] { sd, hd });
        Assert.Equal("star_hd", shown(both));
        both.ForceSD();
        Assert.Equal("star_sd", shown(both));
        both.ForceHD();
        Assert.Equal("star_hd", shown(both));

        SpriteResolver sdOnly = star(new[] { sd });
        Assert.Equal("star_sd", shown(sdOnly)); // falls back to the first entry
        sdOnly.ForceHD();
        Assert.Null(shown(sdOnly));
    }

    [Fact]
    public void InputSystemAxisIsOneInsideWithSnapAndRampsWithout()
    {
        Harness.Start();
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
        Assert.True(axis(ramp, outside, InputSystem.Axis.Hor) < second);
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
        TransformService.ChangeColor(text, Color.red, 0.5f, d => done++);
        TransformService.Delay(Manager.Instance, 0.5f, d => done++);
        Host.Run(0.25f);
        Assert.Equal(0, done);
        Host.Run(0.3f);
        Assert.Equal(3, done);
        Assert.Equal(new Vector3(1f, 2f, 3f), go.transform.localPosition);
        Assert.Equal(90f, go.transform.localEulerAngles.z, 1);
        Assert.Equal(new Vector3(2f, 2f, 2f), go.transform.localScale);
        Assert.Equal(0f, image.color.a);
        Assert.Equal(Color.red, text.color);
        Assert.Empty(go.GetComponents<TransformService>());

        GameObject shaken = Compose.Obj("Shaken", null, 3f, 4f, 5f);
        Vector3? atEnd = null;
        TransformService.Shake(shaken.transform, 2f, 0.5f, 10f, d => atEnd = shaken.transform.localPosition);
        Host.Run(1f);
        Assert.NotEqual(new Vector3(3f, 4f, 5f), shaken.transform.localPosition);
        Assert.True(Harness.Until(() => atEnd.HasValue, 1.5f));
        // Died down to the shake's centre, local (0, 0) (not so with the progress divided twice, GAPS §5).
        Assert.Equal(new Vector3(0f, 0f, 5f), atEnd.Value);
        Host.Run(2.1f);
        Assert.Equal(new Vector3(3f, 4f, 5f), shaken.transform.localPosition);
    }
}
