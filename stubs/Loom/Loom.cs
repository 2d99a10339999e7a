// Stands in for the Loom threading helper: work queued for the main thread runs on the next frame of
// the engine loop, on a hidden object made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static Loom s_Current;
    private readonly List<KeyValuePair<int, Action>> m_Queue = new List<KeyValuePair<int, Action>>();

    public static void QueueOnMainThread(Action action)
    {
        if (s_Current == null)
        {
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            s_Current = go.AddComponent<Loom>();
        }
        lock (s_Current.m_Queue)
        {
            s_Current.m_Queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }
    }

    private void Update()
    {
        List<Action> due = new List<Action>();
        lock (m_Queue)
        {
            for (int i = 0; i < m_Queue.Count; i++)
            {
                if (m_Queue[i].Key < Time.frameCount)
                {
                    due.Add(m_Queue[i].Value);
                    m_Queue.RemoveAt(i--);
                }
            }
        }
        foreach (Action action in due)
        {
            action();
        }
    }
}
