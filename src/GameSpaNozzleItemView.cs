using UnityEngine;
using ZenmeNia;

/// <summary>
/// The nozzle that pops up once a spa step is done; tapping it finishes the step so the next
/// one begins.
/// </summary>
public class GameSpaNozzleItemView : TallenorUINormalButton
{
    [Inject]
    public SpaNextSignal nextSignal { get; set; }

    [SerializeField]
    private SpaPlantControl m_PlantControl;

    public void Show()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (m_PlantControl == null)
        {
            m_PlantControl = FindObjectOfType<SpaPlantControl>();
        }
        gameObject.SetActive(false);
        if (m_PlantControl != null)
        {
            nextSignal.Dispatch(m_PlantControl.m_CurCategory);
        }
    }
}
