// Stands in for the native video player component: no video is decoded. The clip is ready on the first
// frame that has an OnReady handler; Play 'plays' it for a short while and then raises OnEnd.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    private const float k_ClipSeconds = 1f;

    public Action OnReady;
    public Action OnEnd;

    private bool m_ReadySent;
    private bool m_Playing;
    private float m_Left = k_ClipSeconds;

    public void Play()
    {
        Debug.Log("MediaPlayerCtrl: play " + name);
        m_Playing = true;
    }

    public void Pause()
    {
        Debug.Log("MediaPlayerCtrl: pause " + name);
        m_Playing = false;
    }

    private void Update()
    {
        if (!m_ReadySent && OnReady != null)
        {
            m_ReadySent = true;
            OnReady();
        }
        if (!m_Playing)
        {
            return;
        }
        m_Left -= Time.deltaTime;
        if (m_Left > 0f)
        {
            return;
        }
        m_Playing = false;
        m_Left = k_ClipSeconds;
        Debug.Log("MediaPlayerCtrl: end of " + name);
        if (OnEnd != null)
        {
            OnEnd();
        }
    }
}
