// Stand-in for LeanTween (tweening library): the calls the game makes (move, moveX, colorText, value, init,
// removeTween) and LTDescr's setDelay/setEase/setIgnoreTimeScale/setLoopClamp/setLoopPingPong/onComplete.
// Tweens really run in the player loop: a hidden "~LeanTween" object's Update advances them every frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public enum LeanTweenType
{
    notUsed, linear, easeInBack, easeOutElastic
}

/// <summary>One running tween. The setters return the tween itself so they can be chained.</summary>
public class LTDescr
{
    /// <summary>Called once when the last pass ends (never for an endless loop).</summary>
    public Action onComplete;

    internal Object target;                 // the tween ends when this object is destroyed
    internal Func<Vector4> getFrom;         // read when the tween starts (after its delay)
    internal Action<Vector4> apply;
    internal Vector4 from, to;
    internal float time, delay, passed;
    internal bool started, ignoreTimeScale, pingPong, backwards;
    internal int loopsLeft = 1;             // passes still to play; -1 = endless
    internal int createdFrame;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool removed;

    /// <summary>The tween's slot number, as LeanTween.removeTween takes it.</summary>
    public int id { get; internal set; }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }

    /// <summary>Plays from start to end again and again (loops = 0: endlessly).</summary>
    public LTDescr setLoopClamp(int loops = 0)
    {
        pingPong = false;
        loopsLeft = loops > 0 ? loops : -1;
        return this;
    }

    /// <summary>Plays there and back; each of the loops is one way there and one way back (loops &lt;= 0: endlessly).</summary>
    public LTDescr setLoopPingPong(int loops = -1)
    {
        pingPong = true;
        loopsLeft = loops > 0 ? loops * 2 : -1;
        return this;
    }

    /// <summary>Clears the tween back to a blank one: it loses its object and settings, so it stops where it
    /// is, without onComplete.</summary>
    public void reset()
    {
        target = null;
        onComplete = null;
        delay = passed = 0f;
        started = ignoreTimeScale = pingPong = backwards = false;
        loopsLeft = 1;
        ease = LeanTweenType.linear;
    }

    /// <summary>Advances by dt; returns true when the tween is finished.</summary>
    internal bool Advance(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
            delay = 0f;
            started = true;
            if (getFrom != null) from = getFrom();
        }
        passed += dt;
        if (passed < time)
        {
            float ratio = passed / time;
            apply(Lerp(backwards ? 1f - ratio : ratio));
            return false;
        }
        apply(backwards ? from : to);
        if (loopsLeft > 0) loopsLeft--;
        if (loopsLeft == 0) return true;
        passed = 0f;
        if (pingPong) backwards = !backwards;
        return false;
    }

    Vector4 Lerp(float ratio)
    {
        float e = Ease(ease, ratio);
        return from + (to - from) * e;
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInBack:
                {
                    const float s = 1.70158f;
                    return t * t * ((s + 1f) * t - s);
                }
            case LeanTweenType.easeOutElastic:
                {
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    const float p = 0.3f;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p) + 1f;
                }
            default:
                return t;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> slots = new List<LTDescr>();
    static LeanTweenRunner runner;

    /// <summary>Makes the hidden object that plays the tweens (also done by the first tween).</summary>
    public static void init()
    {
        if (runner != null) return;
        // A runner destroyed with the world leaves no tween worth playing.
        slots.Clear();
        GameObject go = new GameObject("~LeanTween");
        go.hideFlags = HideFlags.HideAndDontSave;
        Object.DontDestroyOnLoad(go);
        runner = go.AddComponent<LeanTweenRunner>();
    }

    /// <summary>Stops the tween in that slot, if one is playing there (no onComplete).</summary>
    public static void removeTween(int i)
    {
        if (i < 0 || i >= slots.Count || slots[i] == null) return;
        slots[i].removed = true;
        slots[i] = null;
    }

    /// <summary>Moves the object's world position to the point.</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, to,
            () => t.position,
            v => t.position = new Vector3(v.x, v.y, v.z));
    }

    /// <summary>Moves the rect's anchored x to the value.</summary>
    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        return Add(rectTrans, time, new Vector4(to, 0f, 0f, 0f),
            () => new Vector4(rectTrans.anchoredPosition3D.x, 0f, 0f, 0f),
            v => { Vector3 p = rectTrans.anchoredPosition3D; p.x = v.x; rectTrans.anchoredPosition3D = p; });
    }

    /// <summary>Changes the color of the Text on the rect to the color.</summary>
    public static LTDescr colorText(RectTransform rectTransform, Color to, float time)
    {
        Text text = rectTransform.GetComponent<Text>();
        return Add(rectTransform, time, new Vector4(to.r, to.g, to.b, to.a),
            () => { Color c = text.color; return new Vector4(c.r, c.g, c.b, c.a); },
            v => { if (text != null) text.color = new Color(v.x, v.y, v.z, v.w); });
    }

    /// <summary>Calls the callback every frame with a value going from 'from' to 'to'.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time, new Vector4(to, 0f, 0f, 0f), null, v => callOnUpdate(v.x));
        d.from = new Vector4(from, 0f, 0f, 0f);
        return d;
    }

    static LTDescr Add(Object target, float time, Vector4 to, Func<Vector4> getFrom, Action<Vector4> apply)
    {
        init();
        LTDescr d = new LTDescr { target = target, time = time, to = to, getFrom = getFrom, apply = apply };
        d.createdFrame = Time.frameCount;
        int i = slots.IndexOf(null);
        if (i < 0) { i = slots.Count; slots.Add(null); }
        slots[i] = d;
        d.id = i;
        return d;
    }

    /// <summary>One frame for every tween (not those made in this very frame).</summary>
    internal static void Update()
    {
        foreach (LTDescr d in slots.ToArray())
        {
            if (d == null || d.removed || d.createdFrame == Time.frameCount) continue;
            if (d.target == null) { Remove(d); continue; }
            bool done = d.Advance(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
            if (!done) continue;
            Remove(d);
            if (d.onComplete != null) d.onComplete();
        }
    }

    static void Remove(LTDescr d)
    {
        if (d.removed) return;
        d.removed = true;
        if (d.id < slots.Count && slots[d.id] == d) slots[d.id] = null;
    }
}

/// <summary>The hidden component that plays LeanTween's tweens in the player loop.</summary>
public class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Update();
    }
}
