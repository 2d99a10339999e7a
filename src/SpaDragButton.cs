/*
 * Base for the spa drag tools. Start records the icon's parent, local position and rotation and
 * finds the parent plant control. Drag start turns off global touch and moves the icon under
 * m_DragRoot. Each move snaps the icon to m_IconPos's position and rotation. Drag end turns touch
 * back on and puts the icon back exactly as Start recorded it, so Start must run before any drag.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.EventSystems;

public class SpaDragButton : ZenmeNia.TallenorUIDragButton
{
    /// <summary>
    /// Injected next-step signal, which subclasses dispatch when their step is done.
    /// </summary>
    [Inject] public SpaNextSignal m_NextSingal { get; set; }
    [SerializeField] protected Transform m_Icon;
    [SerializeField] protected Transform m_DragRoot;
    [SerializeField] protected GameObject m_IconPos;
    protected Transform m_IconParent;
    protected Vector3 m_IconOriginPos;
    protected Vector3 m_IconEulerAngles;
    protected SpaPlantControl m_PlantControl;

    /// <summary>
    /// Subclasses clear this flag to block their own drag handlers.
    /// </summary>
    protected bool isCanDrag = true;

    protected override void Start()
    {
        base.Start();
        m_IconParent = m_Icon.parent;
        m_IconOriginPos = m_Icon.transform.localPosition;
        m_IconEulerAngles = m_Icon.transform.localEulerAngles;
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        ZenmeNia.TallenorMainController.Instance.TouchEnable = false;
        m_Icon.SetParent(m_DragRoot);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        // Position is copied in world space and rotation in local space, so the icon follows the
        // anchor m_IconPos wherever it is.
        m_Icon.transform.position = m_IconPos.transform.position;
        m_Icon.transform.localEulerAngles = m_IconPos.transform.localEulerAngles;
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        ZenmeNia.TallenorMainController.Instance.TouchEnable = true;
        m_Icon.SetParent(m_IconParent);
        m_Icon.transform.localPosition = m_IconOriginPos;
        m_Icon.transform.localEulerAngles = m_IconEulerAngles;
    }
}
