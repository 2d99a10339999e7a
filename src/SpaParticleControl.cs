/*
 * Sits on a camera and registers itself in SpaData. Other spa code uses it to place pimple, steam
 * and perfume particles at screen points: each Show method projects the point into world space at
 * a fixed depth in front of this camera, then plays the effect.
 */
using UnityEngine;

public class SpaParticleControl : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_pimple;
    [SerializeField]
    private ParticleSystem m_Steam;
    [SerializeField]
    private ParticleSystem m_Perfume;

    private Camera m_Camera;

    void Start()
    {
        SpaData.Instance.m_Particle = this;
        m_Camera = GetComponent<Camera>();
    }

    public void ShowPimple(Vector3 screenPos)
    {

        Vector3 temp = screenPos;
        // Pimple particles sit 3.2 units from the camera; steam and perfume sit 1 unit away.
        temp.z = 3.2f;
        m_pimple.transform.position = m_Camera.ScreenToWorldPoint(temp);
        m_pimple.Play();
    }

    /// <summary>
    /// While the flag is set, repeated ShowSteam calls only move the effect and do not restart it.
    /// Perfume uses the system's isPlaying state for the same purpose.
    /// </summary>
    private bool InShowSteam = false;
    public void ShowSteam(Vector3 screenPos)
    {
        Vector3 temp = screenPos;
        temp.z = 1;
        m_Steam.transform.position = m_Camera.ScreenToWorldPoint(temp);
        if (!InShowSteam)
        {
            InShowSteam = true;
            m_Steam.Play();
        }
    }

    public void HideSteam()
    {
        m_Steam.Stop();
        InShowSteam = false;
    }

    public void ShowPerfume(Vector3 screenPos)
    {
        Vector3 temp = screenPos;
        temp.z = 1;
        m_Perfume.transform.position = m_Camera.ScreenToWorldPoint(temp);
        if (!m_Perfume.isPlaying)
        {
            m_Perfume.Play();
        }
    }
    public void HidePerfume()
    {
        m_Perfume.Stop();
    }
}
