using UnityEngine;

/// <summary>
/// The hand that shows how to paint the hair once a colour is picked.
/// </summary>
public class HairPaintGuide : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Guide;

    public void PlayGuide()
    {
        if (m_Guide != null)
        {
            m_Guide.SetActive(true);
        }
    }

    public void HideGuide()
    {
        if (m_Guide != null)
        {
            m_Guide.SetActive(false);
        }
    }
}
