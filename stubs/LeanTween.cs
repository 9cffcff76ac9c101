// Stand-in for LeanTween, the tweening library: a small working replacement with the calls the game
// makes. Tweens advance with the engine's frames and call their callback when they end.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeInOutQuad, easeOutSine, easeInExpo, easeOutBack }

public class LTDescr
{
    internal GameObject m_Target;
    internal int m_Kind;
    internal Vector3 m_From, m_To;
    internal float m_Time, m_Delay, m_Elapsed;
    internal bool m_Started;
    internal LeanTweenType m_Ease;
    internal Action m_OnComplete;

    public LTDescr setEase(LeanTweenType ease) { m_Ease = ease; return this; }
    public LTDescr setOnComplete(Action onComplete) { m_OnComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { m_Delay = delay; return this; }

    internal float Eased(float t)
    {
        switch (m_Ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeInExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
            case LeanTweenType.easeOutBack: return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
            default: return t;
        }
    }

    internal Vector3 Value
    {
        get { return m_Kind == 0 ? m_Target.transform.position : m_Kind == 1 ? m_Target.transform.localScale : m_Target.transform.rotation.eulerAngles; }
        set
        {
            if (m_Kind == 0) m_Target.transform.position = value;
            else if (m_Kind == 1) m_Target.transform.localScale = value;
            else m_Target.transform.rotation = Quaternion.Euler(value.x, value.y, value.z);
        }
    }
}

public class LeanTween
{
    internal static List<LTDescr> s_Tweens = new List<LTDescr>();

    public static LTDescr move(GameObject go, Vector3 to, float time) { return Add(go, 0, to, time); }
    public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(go, 1, to, time); }
    public static LTDescr rotate(GameObject go, Vector3 to, float time) { return Add(go, 2, to, time); }

    public static void cancel(GameObject go)
    {
        s_Tweens.RemoveAll(t => ReferenceEquals(t.m_Target, go));
    }

    static LTDescr Add(GameObject go, int kind, Vector3 to, float time)
    {
        var t = new LTDescr { m_Target = go, m_Kind = kind, m_To = to, m_Time = time };
        s_Tweens.Add(t);
        return t;
    }

    /// <summary>
    /// Engine.Frame calls this after every Update and before coroutines resume, whereas real
    /// LeanTween advances from the Update of its own hidden object.
    /// </summary>
    internal static void Tick(float deltaTime)
    {
        foreach (LTDescr t in s_Tweens.ToArray())
        {
            if (!s_Tweens.Contains(t)) continue;
            if (!t.m_Target) { s_Tweens.Remove(t); continue; }
            t.m_Elapsed += deltaTime;
            if (t.m_Elapsed < t.m_Delay) continue;
            if (!t.m_Started) { t.m_Started = true; t.m_From = t.Value; }
            float k = t.m_Time > 0 ? Math.Min(1, (t.m_Elapsed - t.m_Delay) / t.m_Time) : 1;
            t.Value = t.m_From + (t.m_To - t.m_From) * t.Eased(k);
            if (k < 1) continue;
            s_Tweens.Remove(t);
            if (t.m_OnComplete != null) t.m_OnComplete();
        }
    }
}
