// Stand-in for the LeanTween plug-in: scale and local-rotation tweens that advance every frame from the
// value at their start to the target, with quadratic eases, ending exactly on the target.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad, easeInQuad, easeOutQuad }

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal bool rotate;
    internal float time, passed;
    LeanTweenType ease;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    // False once the tween is over or its object is gone.
    internal bool Step(float dt)
    {
        if (!target) return false;
        passed += dt;
        float t = time > 0 ? Mathf.Clamp01(passed / time) : 1;
        float e = ease == LeanTweenType.easeInQuad ? t * t : ease == LeanTweenType.easeOutQuad ? t * (2 - t)
            : ease == LeanTweenType.easeInOutQuad ? (t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t) : t;
        Vector3 value = t >= 1 ? to : from + (to - from) * e;
        if (rotate) target.transform.localEulerAngles = value;
        else target.transform.localScale = value;
        return t < 1;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject target, Vector3 to, float time)
    {
        return Add(new LTDescr { target = target, from = target.transform.localScale, to = to, time = time });
    }

    public static LTDescr rotateLocal(GameObject target, Vector3 to, float time)
    {
        return Add(new LTDescr { target = target, from = target.transform.localEulerAngles, to = to, time = time, rotate = true });
    }

    static LTDescr Add(LTDescr tween)
    {
        if (runner == null)
        {
            var go = new GameObject("LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        tweens.RemoveAll(t => !t.Step(Time.deltaTime));
    }
}
