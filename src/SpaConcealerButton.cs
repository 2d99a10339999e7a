/*
 * Concealer tool: while dragged over the face it paints with the main paint kit and marks the
 * concealer target points it passes over. The targets live in SpaData's concealer data, which is
 * cleared in Start. When every target is marked, the concealer textures are erased, the face
 * effect plays and m_Finished is set. The next drag end then dispatches the next-step signal with
 * this category and disables the button for good. A particle effect runs only while the ray hits
 * the head.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.EventSystems;

public class SpaConcealerButton : SpaDragButton
{
    [SerializeField] private GameObject m_Shadow;
    [SerializeField] public Texture2D brushMask;
    [SerializeField] public Texture2D canvasMask;
    [SerializeField] private ParticleSystem m_Particle;
    [SerializeField] private SpaCategory m_category;
    private MeshCollider m_TargetCollider;
    private TallenorMakeupPaintKit m_MainMakeupKit;
    private bool m_Finished;

    protected override void Start()
    {
        base.Start();
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        // Clearing the shared data at start means the finished set begins empty for this tool.
        SpaData.Instance.m_ConcealerData.Clear();
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        // After completion isCanDrag is false, so all three drag handlers return before the base
        // moves the icon.
        if (!isCanDrag) return;
        base.OnCCDragStart(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }
        TallenorAudio.PlayOnTarget(gameObject, "sound_effect/spa_09_concealer", true);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag) return;
        base.OnCCDragMove(eventData);
        // Once finished, moves still carry the icon but paint nothing.
        if (!m_Finished)
        {
            Paint();
        }
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag) return;
        base.OnCCDragEnd(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }
        // The step is advanced only when the finger lifts after completion, not at the moment the
        // last point is marked.
        if (m_Finished)
        {
            m_NextSingal.Dispatch(m_category);
            isCanDrag = false;
        }
        if (m_Particle.isPlaying)
        {
            m_Particle.Stop();
        }
        TallenorAudio.StopOnTarget(gameObject);
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.Instance.canDrag = true;
    }

    private void Paint()
    {
        var paintPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        RaycastHit hitInfo = CCCollider.GetColliderHit(m_TargetCollider, paintPos);
        if (hitInfo.collider != null)
        {
            m_MainMakeupKit.Paint(hitInfo.textureCoord);
            CheckHitOverPos(hitInfo.textureCoord);
            if (!m_Particle.isPlaying)
            {
                m_Particle.Play();
            }
        }
        else
        {
            m_MainMakeupKit.PaintEnd();
            m_Particle.Stop();
        }
    }

    private void CheckHitOverPos(Vector2 pTargetPos)
    {
        var tempData = SpaData.Instance.m_ConcealerData;
        // The finished state is read before marking, so the completion branch below fires only on
        // the change to all-finished.
        bool state = tempData.IsAllFinished();
        if (state)
        {
            return;
        }
        var currentList = tempData.m_PosData;
        for (int i = 0; i < currentList.Count; i++)
        {
            // A threshold of 0.004 is a UV radius of about 0.063. Targets at (0.30, 0.30) and a
            // hit at (0.34, 0.345) give 0.0016 + 0.002025 = 0.003625, which counts as a hit.
            if (Vector2.SqrMagnitude(currentList[i] - pTargetPos) < 0.004f)
            {
                // The target is marked by its index in m_PosData, and only the first match per
                // call is marked.
                tempData.AddFinished(i);
                if (!state && tempData.IsAllFinished())
                {
                    m_Finished = true;
                    SpaData.CharacterControl.EraseTextures(SpaCategory.Concealer);
                    SpaData.CharacterControl.PlayFaceEffect();
                }
                break;
            }
        }
    }
}
