// Stand-in for the LeanTween tween library: the calls the game makes (init, the move, scale,
// rotate and colour tweens, delayedCall, pause) and the descriptor's setters. As in LeanTween,
// init puts a LeanTween behaviour on a "~LeanTween" object kept across scenes; its Update moves
// every tween on by Time.deltaTime (scaled time), sets the values and calls the completions.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween : MonoBehaviour
{
    private static LeanTween driver;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>Creates the driver object once; again only if it was destroyed.</summary>
    public static void init()
    {
        if (driver != null)
            return;
        tweens.Clear();
        GameObject go = new GameObject("~LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(go);
        driver = go.AddComponent<LeanTween>();
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocal, to, time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0f, to, 0f), time);
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalZ, new Vector3(0f, 0f, to), time);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveY, new Vector3(0f, to, 0f), time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Push(gameObject, LTDescr.Kind.Scale, to, time);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.ScaleY, new Vector3(0f, to, 0f), time);
    }

    /// <summary>Turns the object by add degrees about axis (local euler angles) over time.</summary>
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        float length = Mathf.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
        if (length > 0f)
            axis = new Vector3(axis.x / length, axis.y / length, axis.z / length);
        LTDescr d = Push(gameObject, LTDescr.Kind.RotateAround, axis, time);
        d.angle = add;
        return d;
    }

    /// <summary>Tweens the colour of the Image on the RectTransform's object.</summary>
    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        LTDescr d = Push(rectTrans.gameObject, LTDescr.Kind.CanvasColor, Vector3.zero, time);
        d.image = rectTrans.GetComponent<Image>();
        d.colorTo = to;
        return d;
    }

    /// <summary>Calls callback after delayTime; with setRepeat(n) it is called n times, one
    /// delayTime apart.</summary>
    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr d = Push(null, LTDescr.Kind.Callback, Vector3.zero, delayTime);
        d.callback = callback;
        return d;
    }

    /// <summary>Stops every tween on this object where it stands (nothing resumes them).</summary>
    public static void pause(GameObject gameObject)
    {
        // A paused tween stays in the list, frozen where it stands, until its object is destroyed.
        // LeanTween also has resume to restart paused tweens, and this stub has none.
        foreach (LTDescr d in tweens)
        {
            if (d.bound && ReferenceEquals(d.target, gameObject))
                d.paused = true;
        }
    }

    private static LTDescr Push(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
    {
        init();
        LTDescr d = new LTDescr();
        d.target = gameObject;
        d.bound = gameObject != null;
        d.kind = kind;
        d.to = to;
        d.time = time;
        tweens.Add(d);
        return d;
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
                continue;
            if (d.bound && d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            if (d.paused)
                continue;
            float step = dt;
            if (d.delay > 0f)
            {
                d.delay -= step;
                if (d.delay > 0f)
                    continue;
                step = -d.delay;
                d.delay = 0f;
            }
            if (!d.started)
            {
                d.started = true;
                d.Begin();
            }
            d.passed += step;
            float ratio = d.time > 0f ? Mathf.Min(1f, d.passed / d.time) : 1f;
            d.Apply(d.forward ? ratio : 1f - ratio);
            if (ratio < 1f)
                continue;

            // One run is over: loop again, or finish and call the completion.
            if (d.loops < 0 || d.loops > 1)
            {
                if (d.loops > 1)
                    d.loops--;
                d.passed = 0f;
                if (d.pingPong)
                    d.forward = !d.forward;
                if (d.kind == LTDescr.Kind.Callback)
                    d.Complete();
            }
            else
            {
                tweens.Remove(d);
                d.Complete();
            }
        }
    }
}

/// <summary>A running tween, as LeanTween hands it back for its setters.</summary>
public class LTDescr
{
    internal enum Kind { MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ, MoveX, MoveY, Scale, ScaleY, RotateAround, CanvasColor, Callback }
    internal enum Ease { Linear, InBack, OutBack }

    internal GameObject target;
    internal bool bound;
    internal Kind kind;
    internal Vector3 from, to;
    internal float angle, lastAngle;
    internal Image image;
    internal Color colorFrom, colorTo;
    internal float time, delay, passed;
    internal int loops = 1;
    internal bool pingPong, forward = true, paused, started;
    internal Ease ease;
    internal Action callback;
    internal Action<object> onComplete;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setRepeat(int repeat)
    {
        loops = repeat;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        loops = -1;
        return this;
    }

    public LTDescr setEaseInBack()
    {
        ease = Ease.InBack;
        return this;
    }

    public LTDescr setEaseOutBack()
    {
        ease = Ease.OutBack;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Takes the start values when the tween starts (after its delay).</summary>
    internal void Begin()
    {
        if (kind == Kind.Callback)
            return;
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.MoveX:
            case Kind.MoveY:
                from = t.position;
                break;
            case Kind.Scale:
            case Kind.ScaleY:
                from = t.localScale;
                break;
            case Kind.CanvasColor:
                if (image != null)
                    colorFrom = image.color;
                break;
            default:
                from = t.localPosition;
                break;
        }
    }

    /// <summary>Sets the value at ratio r (0 = start, 1 = end) after the ease.</summary>
    internal void Apply(float r)
    {
        if (kind == Kind.Callback)
            return;
        float e = Eased(r);
        Transform t = target.transform;
        Vector3 p;
        switch (kind)
        {
            case Kind.MoveLocal:
                t.localPosition = new Vector3(Lerp(from.x, to.x, e), Lerp(from.y, to.y, e), Lerp(from.z, to.z, e));
                break;
            case Kind.MoveLocalX:
                p = t.localPosition;
                t.localPosition = new Vector3(Lerp(from.x, to.x, e), p.y, p.z);
                break;
            case Kind.MoveLocalY:
                p = t.localPosition;
                t.localPosition = new Vector3(p.x, Lerp(from.y, to.y, e), p.z);
                break;
            case Kind.MoveLocalZ:
                p = t.localPosition;
                t.localPosition = new Vector3(p.x, p.y, Lerp(from.z, to.z, e));
                break;
            case Kind.MoveX:
                p = t.position;
                t.position = new Vector3(Lerp(from.x, to.x, e), p.y, p.z);
                break;
            case Kind.MoveY:
                p = t.position;
                t.position = new Vector3(p.x, Lerp(from.y, to.y, e), p.z);
                break;
            case Kind.Scale:
                t.localScale = new Vector3(Lerp(from.x, to.x, e), Lerp(from.y, to.y, e), Lerp(from.z, to.z, e));
                break;
            case Kind.ScaleY:
                p = t.localScale;
                t.localScale = new Vector3(p.x, Lerp(from.y, to.y, e), p.z);
                break;
            case Kind.RotateAround:
                // Turned by the change since the last frame, so other rotations are kept.
                float turn = angle * e - lastAngle;
                lastAngle = angle * e;
                p = t.localEulerAngles;
                // Adding axis times turn to each euler angle matches a turn about axis only when
                // axis lies along x, y or z. LeanTween itself turns the transform about the axis
                // as a true rotation, so a slanted axis ends at a different orientation in this
                // stub.
                t.localEulerAngles = new Vector3(p.x + to.x * turn, p.y + to.y * turn, p.z + to.z * turn);
                break;
            case Kind.CanvasColor:
                if (image != null)
                    image.color = new Color(Lerp(colorFrom.r, colorTo.r, e), Lerp(colorFrom.g, colorTo.g, e),
                        Lerp(colorFrom.b, colorTo.b, e), Lerp(colorFrom.a, colorTo.a, e));
                break;
        }
    }

    internal void Complete()
    {
        if (callback != null)
            callback();
        if (onComplete != null)
            onComplete(null);
    }

    private float Eased(float r)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case Ease.InBack:
                return r * r * ((s + 1f) * r - s);
            case Ease.OutBack:
                r -= 1f;
                return r * r * ((s + 1f) * r + s) + 1f;
            default:
                return r;
        }
    }

    private static float Lerp(float a, float b, float e)
    {
        return a + (b - a) * e;
    }
}
