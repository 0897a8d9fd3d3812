// Stand-in for the LeanTween asset: tweens move an object's position frame by frame, to a point or
// along a spline, and then call their completion. A hidden object kept across scenes runs them.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad }

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(LTDescr d)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        d.from = d.target.transform.position;
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject, to = to, time = time });
    }

    public static LTDescr move(GameObject gameObject, LTSpline to, float time)
    {
        return Add(new LTDescr { target = gameObject, spline = to, time = time });
    }

    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
    {
        return move(gameObject, new LTSpline(to), time);
    }

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.stopped || d.target == null) { tweens.Remove(d); continue; }
            d.passed += Time.deltaTime;
            float t = d.time <= 0 ? 1 : Mathf.Clamp(d.passed / d.time, 0, 1);
            // Only easeOutQuad and easeInQuad are shaped here; easeInOutQuad and any other type
            // run linear, unlike LeanTween, which eases each of them.
            float e = d.ease == LeanTweenType.easeOutQuad ? t * (2 - t) : d.ease == LeanTweenType.easeInQuad ? t * t : t;
            d.target.transform.position = d.spline != null ? d.spline.point(e) : Vector3.Lerp(d.from, d.to, e);
            if (t < 1) continue;
            // A negative repeat ends after one pass here, where LeanTween repeats forever.
            if (d.repeat > 0) { d.repeat--; d.passed = 0; continue; }
            tweens.Remove(d);
            d.onComplete?.Invoke();
        }
    }
}

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal LTSpline spline;
    internal float time, passed;
    internal int repeat;
    internal bool stopped, orientToPath;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    /// <summary>
    /// The flag is stored but never read, so the object does not turn to face the path as it does
    /// in LeanTween.
    /// </summary>
    public LTDescr setOrientToPath(bool doesOrient) { orientToPath = doesOrient; return this; }
    public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    /// <summary>Clears the tween: it moves no further and completes no more.</summary>
    public void reset()
    {
        stopped = true;
        onComplete = null;
    }
}

/// <summary>A Catmull-Rom curve through its points; the first and the last only steer it.</summary>
public class LTSpline
{
    readonly Vector3[] pts;

    public LTSpline(Vector3[] pts) { this.pts = pts; }

    public Vector3 point(float ratio)
    {
        int sections = pts.Length - 3;
        if (sections < 1) return pts[pts.Length / 2];
        int i = Math.Min((int)(ratio * sections), sections - 1);
        float u = ratio * sections - i;
        Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u) + b;
    }

    public void gizmoDraw(float t = -1f) { }
}
