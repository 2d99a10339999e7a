// Part of the LeanTween stand-in (no counterpart of its own): the hidden object whose Update steps every
// tween once per frame of the engine loop. Made on first use; when the world is reset it is gone and
// the next tween makes a new one, so old tweens end with it.
using System.Collections.Generic;
using UnityEngine;

internal class LeanTweenRunner : MonoBehaviour
{
    private static LeanTweenRunner s_Instance;
    private readonly List<LTDescr> m_Tweens = new List<LTDescr>();

    internal static LTDescr Add(LTDescr tween)
    {
        if (s_Instance == null)
        {
            GameObject go = new GameObject("LeanTween");
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<LeanTweenRunner>();
        }
        s_Instance.m_Tweens.Add(tween);
        return tween;
    }

    /// <summary>The tweens still running (none when no runner is alive).</summary>
    internal static List<LTDescr> Running()
    {
        List<LTDescr> list = new List<LTDescr>();
        if (s_Instance != null)
        {
            foreach (LTDescr tween in s_Instance.m_Tweens)
            {
                if (!tween.Ended)
                {
                    list.Add(tween);
                }
            }
        }
        return list;
    }

    private void Update()
    {
        foreach (LTDescr tween in m_Tweens.ToArray())
        {
            if (tween.Step())
            {
                m_Tweens.Remove(tween);
            }
        }
    }
}
