/*
 * Base for hair-salon drag items: it caches the injected role control's current role at Start and
 * holds a drag flag, a finished flag and a guide reference for subclasses.
 */
using ZenmeNia;
using UnityEngine;

public class HairSalonBaseItem : TallenorUIDragButton
{
    public RectTransform
        Trigger;
    protected float dragRoatationZ;
    /// <summary>
    /// Serialized so it can be set per item in the Inspector; enableDrag reads and writes it.
    /// </summary>
    [SerializeField]
    protected bool m_EnableDrag = true;
    protected bool m_Finished;
    protected TallenorRoleEntity m_Role;
    protected HairsalonGuideControl m_GuideControl;

    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    protected override void Start()
    {
        base.Start();
        m_Role = roleControl.CurRole;
    }

    public bool enableDrag
    {
        get { return m_EnableDrag; }
        set { m_EnableDrag = value; }
    }

    public void SetGuide(HairsalonGuideControl guide)
    {
        m_GuideControl = guide;
    }
}
