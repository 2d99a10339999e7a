// Stands in for LeanTween's tween description: one running tween and the settings chained onto it.
// The frame loop steps it (LeanTweenRunner); a leg always ends on its exact end value.
using System;
using UnityEngine;

/// <summary>
/// Maps each leg's ratio through a few ease curves and flips it on backward ping-pong legs; any
/// ease type not handled in Ease runs linear here, unlike LeanTween, which curves each ease type it
/// names.
/// </summary>
public class LTDescr
{
    private const float k_BackOvershoot = 1.70158f;
    private static int s_NextId;

    private readonly GameObject m_Target;
    private readonly float m_Time;
    private readonly int m_StartFrame;
    private Func<Func<float, float>> m_Begin;
    private Func<float, float> m_Apply;
    private LeanTweenType m_Ease = LeanTweenType.linear;
    private float m_Delay;
    private float m_Passed;
    private bool m_PingPong;
    private bool m_Backward;
    private int m_LoopCount;
    private int m_Legs;
    private bool m_IgnoreTimeScale;
    private bool m_DestroyOnComplete;
    private Action<float> m_OnUpdate;
    private Action<object> m_OnCompleteObject;
    private object m_OnCompleteParam;

    public Action onComplete;

    /// <param name="begin">Called when the tween starts (after its delay): reads the start values and
    /// returns the setter that takes the eased ratio and gives the value passed to onUpdate.</param>
    internal LTDescr(GameObject target, float time, Func<Func<float, float>> begin)
    {
        m_Target = target;
        m_Time = time;
        m_Begin = begin;
        m_StartFrame = Time.frameCount;
        uniqueId = ++s_NextId;
    }

    public int uniqueId { get; private set; }

    internal GameObject Target
    {
        get { return m_Target; }
    }

    internal bool Paused { get; set; }

    internal bool Ended { get; private set; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        if (easeType == LeanTweenType.pingPong)
        {
            m_Ease = LeanTweenType.linear;
            return setLoopPingPong();
        }
        m_Ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        m_Delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        m_OnCompleteObject = onComplete;
        return this;
    }

    public LTDescr setOnCompleteParam(object param)
    {
        m_OnCompleteParam = param;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        m_OnUpdate = onUpdate;
        return this;
    }

    /// <summary>Goes there and back; without a loop count it never ends.</summary>
    public LTDescr setLoopPingPong()
    {
        m_PingPong = true;
        if (m_LoopCount == 0)
        {
            m_LoopCount = -1;
        }
        return this;
    }

    /// <summary>Number of legs to run (a ping-pong leg is one direction); -1 runs for ever.</summary>
    public LTDescr setLoopCount(int loopCount)
    {
        m_LoopCount = loopCount;
        return this;
    }

    public LTDescr setRepeat(int repeat)
    {
        return setLoopCount(repeat);
    }

    public LTDescr setIgnoreTimeScale(bool ignore)
    {
        m_IgnoreTimeScale = ignore;
        return this;
    }

    public LTDescr setDestroyOnComplete(bool destroy)
    {
        m_DestroyOnComplete = destroy;
        return this;
    }

    internal void Cancel()
    {
        Ended = true;
    }

    /// <summary>Advances the tween by one frame; true once it is over (finished, cancelled or its object gone).</summary>
    internal bool Step()
    {
        if (Ended || (!ReferenceEquals(m_Target, null) && m_Target == null))
        {
            return true;
        }
        if (Paused || Time.frameCount == m_StartFrame)
        {
            return false;
        }
        float dt = m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_Delay > 0f)
        {
            m_Delay -= dt;
            if (m_Delay > 0f)
            {
                return false;
            }
            dt = -m_Delay;
            m_Delay = 0f;
        }
        if (m_Apply == null && m_Begin != null)
        {
            m_Apply = m_Begin();
            m_Begin = null;
        }
        m_Passed += dt;
        if (m_Passed < m_Time)
        {
            float t = m_Passed / m_Time;
            Set(Ease(m_Backward ? 1f - t : t));
            return false;
        }
        Set(m_Backward ? 0f : 1f);
        m_Legs++;
        if (m_LoopCount < 0 || m_Legs < m_LoopCount)
        {
            m_Passed = 0f;
            m_Backward = m_PingPong && !m_Backward;
            return false;
        }
        Finish();
        return true;
    }

    private void Finish()
    {
        Ended = true;
        if (m_DestroyOnComplete && m_Target != null)
        {
            UnityEngine.Object.Destroy(m_Target);
        }
        if (onComplete != null)
        {
            onComplete();
        }
        if (m_OnCompleteObject != null)
        {
            m_OnCompleteObject(m_OnCompleteParam);
        }
    }

    private void Set(float ratio)
    {
        float value = m_Apply != null ? m_Apply(ratio) : ratio;
        if (m_OnUpdate != null)
        {
            m_OnUpdate(value);
        }
    }

    private float Ease(float t)
    {
        switch (m_Ease)
        {
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeOutQuad:
                return t * (2f - t);
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInSine:
                return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case LeanTweenType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case LeanTweenType.easeInOutSine:
                return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
            case LeanTweenType.easeInOutQuart:
                return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * Mathf.Pow(1f - t, 4f);
            case LeanTweenType.easeInBack:
                return BackIn(t);
            case LeanTweenType.easeOutBack:
                return 1f - BackIn(1f - t);
            case LeanTweenType.easeInOutBack:
                return t < 0.5f ? 0.5f * BackIn(2f * t) : 1f - 0.5f * BackIn(2f - 2f * t);
            case LeanTweenType.easeOutBounce:
                return BounceOut(t);
            case LeanTweenType.easeOutElastic:
                return 1f + Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * Mathf.PI / 3f);
            default:
                return t;
        }
    }

    private static float BackIn(float t)
    {
        return t * t * ((k_BackOvershoot + 1f) * t - k_BackOvershoot);
    }

    private static float BounceOut(float t)
    {
        const float n = 7.5625f;
        if (t < 1f / 2.75f)
        {
            return n * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return n * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return n * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return n * t * t + 0.984375f;
    }
}
