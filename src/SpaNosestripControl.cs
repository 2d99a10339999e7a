using UnityEngine;

/// <summary>
/// Shows where the nose strip goes while the first strip is being dragged.
/// </summary>
public class SpaNosestripControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Guide;

    public void StartGuide()
    {
        if (m_Guide != null)
        {
            m_Guide.SetActive(true);
        }
    }

    public void StopsGuide()
    {
        if (m_Guide != null)
        {
            m_Guide.SetActive(false);
        }
    }
}
