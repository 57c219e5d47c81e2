// Small replacement for the LeanTween library: value, move, rotateAround and scale tweens, run each
// frame by a kept object of its own. Each starts from its values once its delay has passed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutElastic }

public class LTDescr
{
    internal float delay, time, elapsed;
    internal bool begun;
    internal LeanTweenType ease;
    internal Action begin;
    internal Action<float> apply;
    internal Delegate onUpdate;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) => OnUpdate(onUpdate);
    public LTDescr setOnUpdate(Action<Vector2> onUpdate) => OnUpdate(onUpdate);
    public LTDescr setOnUpdate(Action<Vector3> onUpdate) => OnUpdate(onUpdate);
    public LTDescr setOnUpdate(Action<Color> onUpdate) => OnUpdate(onUpdate);
    private LTDescr OnUpdate(Delegate onUpdate) { this.onUpdate = onUpdate; return this; }
}

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();
    private static LeanTween _runner;

    private static LTDescr Add(float time, Action<LTDescr> begin)
    {
        if (_runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            _runner = go.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { time = time };
        tween.begin = () => begin(tween);
        _tweens.Add(tween);
        return tween;
    }

    private static LTDescr Value<T>(float time, Func<float, T> at) =>
        Add(time, tween => tween.apply = p => tween.onUpdate?.DynamicInvoke(at(p)));

    private static float Lerp(float from, float to, float p) => from + (to - from) * p;
    private static Vector3 Lerp(Vector3 from, Vector3 to, float p) => from + (to - from) * p;

    /// <summary>
    /// The GameObject argument is ignored here; in LeanTween it ties the tween to that object, for
    /// example so that cancelling the object cancels the tween.
    /// </summary>
    public static LTDescr value(GameObject go, float from, float to, float time) => Value(time, p => Lerp(from, to, p));
    public static LTDescr value(GameObject go, Vector3 from, Vector3 to, float time) => Value(time, p => Lerp(from, to, p));
    public static LTDescr value(GameObject go, Vector2 from, Vector2 to, float time) =>
        Value(time, p => new Vector2(Lerp(from.x, to.x, p), Lerp(from.y, to.y, p)));
    public static LTDescr value(GameObject go, Color from, Color to, float time) =>
        Value(time, p => new Color(Lerp(from.r, to.r, p), Lerp(from.g, to.g, p), Lerp(from.b, to.b, p), Lerp(from.a, to.a, p)));

    /// <summary>Tweens the anchored position.</summary>
    public static LTDescr move(RectTransform rect, Vector3 to, float time) => Add(time, tween =>
    {
        Vector2 from = rect.anchoredPosition;
        tween.apply = p => rect.anchoredPosition = new Vector2(Lerp(from.x, to.x, p), Lerp(from.y, to.y, p));
    });

    public static LTDescr rotateAround(RectTransform rect, Vector3 axis, float add, float time) => Add(time, tween =>
    {
        Vector3 from = rect.localEulerAngles;
        tween.apply = p => rect.localEulerAngles = from + axis * (add * p);
    });

    public static LTDescr scale(RectTransform rect, Vector3 to, float time) => Add(time, tween =>
    {
        Vector3 from = rect.localScale;
        tween.apply = p => rect.localScale = Lerp(from, to, p);
    });

    /// <summary>An elastic swing that grows to the middle, then dies out on the end value.</summary>
    private static float Ease(LeanTweenType ease, float t)
    {
        // Only linear and easeInOutElastic exist here, unlike LeanTween's many ease types, and any
        // value but linear takes the elastic curve.
        if (ease == LeanTweenType.linear || t <= 0 || t >= 1) return t;
        double swing = Math.Sin((20 * t - 11.125) * 2 * Math.PI / 4.5);
        return (float)(t < 0.5 ? -Math.Pow(2, 20 * t - 10) * swing / 2 : Math.Pow(2, 10 - 20 * t) * swing / 2 + 1);
    }

    void Update()
    {
        foreach (LTDescr tween in _tweens.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed < tween.delay) continue;
            if (!tween.begun) tween.begin();
            tween.begun = true;
            float t = Math.Min(1, (tween.elapsed - tween.delay) / tween.time);
            tween.apply(Ease(tween.ease, t));
            if (t >= 1) _tweens.Remove(tween);
        }
    }
}
