// Stands in for the LeanTween tweening library: the tweens the scripts start, run by the engine frame
// loop (LeanTweenRunner). Start values are read when a tween starts, after its delay.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each call wraps its target's getter and setter in a begin function and hands a new tween to the
/// runner; cancel, pause and resume find tweens by object or id among those not yet ended, so the
/// id of an ended tween matches nothing.
/// </summary>
public static class LeanTween
{
    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Vec(() => t.position, v => t.position = v, to));
    }

    public static LTDescr move(RectTransform rect, Vector3 to, float time)
    {
        return Start(rect.gameObject, time, Vec(() => rect.anchoredPosition, v => rect.anchoredPosition = v, to));
    }

    public static LTDescr moveX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), to));
    }

    public static LTDescr moveY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), to));
    }

    public static LTDescr moveZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.position.z, z => t.position = new Vector3(t.position.x, t.position.y, z), to));
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Vec(() => t.localPosition, v => t.localPosition = v, to));
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), to));
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), to));
    }

    /// <summary>Follows a Catmull-Rom curve through the points; the first and last only shape its ends.</summary>
    public static LTDescr moveSplineLocal(GameObject go, Vector3[] path, float time)
    {
        Transform t = go.transform;
        return Start(go, time, () => r =>
        {
            t.localPosition = Spline(path, r);
            return r;
        });
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Vec(() => t.localScale, v => t.localScale = v, to));
    }

    public static LTDescr scale(RectTransform rect, Vector3 to, float time)
    {
        return scale(rect.gameObject, to, time);
    }

    public static LTDescr scaleX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), to));
    }

    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Vec(() => t.eulerAngles, v => t.eulerAngles = v, to));
    }

    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Vec(() => t.localEulerAngles, v => t.localEulerAngles = v, to));
    }

    public static LTDescr rotateY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.eulerAngles.y, y => t.eulerAngles = new Vector3(t.eulerAngles.x, y, t.eulerAngles.z), to));
    }

    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Start(go, time, Num(() => t.eulerAngles.z, z => t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, z), to));
    }

    /// <summary>Tints the object's renderer material, or its UI graphic when it has no renderer.</summary>
    public static LTDescr color(GameObject go, Color to, float time)
    {
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null)
        {
            return Start(go, time, Col(() => renderer.material.color, c => renderer.material.color = c, to));
        }
        return GraphicColor(go, go.GetComponent<Graphic>(), to, time);
    }

    public static LTDescr color(RectTransform rect, Color to, float time)
    {
        return GraphicColor(rect.gameObject, rect.GetComponent<Graphic>(), to, time);
    }

    public static LTDescr textColor(RectTransform rect, Color to, float time)
    {
        return GraphicColor(rect.gameObject, rect.GetComponent<Text>(), to, time);
    }

    public static LTDescr alpha(RectTransform rect, float to, float time)
    {
        Graphic graphic = rect.GetComponent<Graphic>();
        if (graphic == null)
        {
            return Start(rect.gameObject, time, null);
        }
        return Start(rect.gameObject, time, Num(() => graphic.color.a, a => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, a), to));
    }

    /// <summary>Runs from one number to another; setOnUpdate receives the value.</summary>
    public static LTDescr value(float from, float to, float time)
    {
        return Start(null, time, Range(from, to));
    }

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        return Start(go, time, Range(from, to));
    }

    public static LTDescr value(GameObject go, Action<float> onUpdate, float from, float to, float time)
    {
        return Start(go, time, Range(from, to)).setOnUpdate(onUpdate);
    }

    public static LTDescr delayedCall(float delay, Action onComplete)
    {
        return Start(null, delay, null).setOnComplete(onComplete);
    }

    public static LTDescr delayedCall(float delay, Action<object> onComplete)
    {
        return Start(null, delay, null).setOnComplete(onComplete);
    }

    public static bool isTweening(GameObject go)
    {
        foreach (LTDescr tween in LeanTweenRunner.Running())
        {
            if (tween.Target == go)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Stops every tween on the object; no completion callback is called.</summary>
    public static void cancel(GameObject go)
    {
        foreach (LTDescr tween in LeanTweenRunner.Running())
        {
            if (tween.Target == go)
            {
                tween.Cancel();
            }
        }
    }

    public static void cancel(GameObject go, int uniqueId)
    {
        LTDescr tween = Find(uniqueId);
        if (tween != null && tween.Target == go)
        {
            tween.Cancel();
        }
    }

    public static void cancel(int uniqueId)
    {
        LTDescr tween = Find(uniqueId);
        if (tween != null)
        {
            tween.Cancel();
        }
    }

    public static void pause(int uniqueId)
    {
        LTDescr tween = Find(uniqueId);
        if (tween != null)
        {
            tween.Paused = true;
        }
    }

    public static void resume(int uniqueId)
    {
        LTDescr tween = Find(uniqueId);
        if (tween != null)
        {
            tween.Paused = false;
        }
    }

    private static LTDescr Find(int uniqueId)
    {
        foreach (LTDescr tween in LeanTweenRunner.Running())
        {
            if (tween.uniqueId == uniqueId)
            {
                return tween;
            }
        }
        return null;
    }

    private static LTDescr Start(GameObject go, float time, Func<Func<float, float>> begin)
    {
        return LeanTweenRunner.Add(new LTDescr(go, time, begin));
    }

    private static LTDescr GraphicColor(GameObject go, Graphic graphic, Color to, float time)
    {
        if (graphic == null)
        {
            return Start(go, time, null);
        }
        return Start(go, time, Col(() => graphic.color, c => graphic.color = c, to));
    }

    private static Func<Func<float, float>> Range(float from, float to)
    {
        return () => r => from + (to - from) * r;
    }

    private static Func<Func<float, float>> Num(Func<float> get, Action<float> set, float to)
    {
        return Lerp(get, set, (from, r) => from + (to - from) * r);
    }

    private static Func<Func<float, float>> Vec(Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        return Lerp(get, set, (from, r) => from + (to - from) * r);
    }

    private static Func<Func<float, float>> Col(Func<Color> get, Action<Color> set, Color to)
    {
        return Lerp(get, set, (from, r) => from + (to - from) * r);
    }

    /// <summary>Reads the start value when the tween starts, then sets lerp(start, ratio) on each step.</summary>
    private static Func<Func<float, float>> Lerp<T>(Func<T> get, Action<T> set, Func<T, float, T> lerp)
    {
        return () =>
        {
            T from = get();
            return r =>
            {
                set(lerp(from, r));
                return r;
            };
        };
    }

    private static Vector3 Spline(Vector3[] p, float r)
    {
        int segments = p.Length - 3;
        if (segments < 1)
        {
            return p[p.Length - 1];
        }
        float u = Mathf.Clamp01(r) * segments;
        int i = Mathf.Min((int)u, segments - 1);
        float t = u - i;
        Vector3 a = p[i];
        Vector3 b = p[i + 1];
        Vector3 c = p[i + 2];
        Vector3 d = p[i + 3];
        return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t) + (3f * b - a - 3f * c + d) * (t * t * t));
    }
}
