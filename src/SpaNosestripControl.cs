using UnityEngine;

/// <summary>
/// Shows where the nose strip goes while the first strip is being dragged. A strip pasted on the
/// nose waits there to be taken off, back into this tray; once it is off, the tray gives way to
/// the nozzle and dragging is allowed again.
/// </summary>
public class SpaNosestripControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Guide;

    private void Start()
    {
        foreach (var strip in GetComponentsInChildren<SpaNosestripButton>())
        {
            strip.OnMoveEnd = OnStripMoveEnd;
        }
    }

    private void OnStripMoveEnd(SpaNosestripButton strip, bool inUsing)
    {
        if (inUsing)
        {
            strip.PrepareRemove(transform);
            return;
        }
        var plantControl = GetComponentInParent<SpaPlantControl>();
        plantControl.Hide();
        plantControl.nozzle.Show();
        SpaData.Instance.canDrag = true;
    }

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
