/*
 * Lets the player drag a cleanser or mask tool over the character's face, painting a pattern onto
 * a paint layer and wiping off target points as they are reached. A press must come first, because
 * it sets up the detail paint kit that each drag move paints with. Every move raycasts the icon
 * against the head collider and removes the nearby target UV point from the list shared through
 * SpaData. Emptying that list plays the face effect and erases the category's textures. Drag end
 * restores the icon and shadow, reopens the eyes and lets the scene be dragged again.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class SpaCleanserButton : SpaDragButton
{
    [SerializeField] private GameObject m_Shadow;
    [SerializeField] public Texture2D brushMask;
    [SerializeField] public Texture2D canvasMask;
    [SerializeField] private SpaCategory m_category;
    [SerializeField] private GameObject iconImage;
    private Collider m_TargetCollider;
    private TallenorMakeupPattern m_Patten;
    private TallenorMakeupPaintKit m_MakeupKit;
    /// <summary>
    /// True once the shared point list is empty. It is cached at drag start and set when the last
    /// point goes, and it makes later point checks return at once.
    /// </summary>
    private bool m_finisehd;
    private Vector3 m_OriEular;
    /// <summary>
    /// Records whether the looping cleanser sound is playing, so PlayAudioEffect starts or stops it
    /// only when the state changes.
    /// </summary>
    private bool m_InPlaySound;
    private SpaMaskControl m_MaskControl;

    protected override void Start()
    {
        base.Start();
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        // The pattern is built once from canvasMask and handed to the paint kit on every press.
        m_Patten = new TallenorMakeupPattern(canvasMask, TallenorMakeupPattern.FillMode.CanvasArea);
        m_MaskControl = GetComponentInParent<SpaMaskControl>();
        if (iconImage != null)
        {
            m_OriEular = iconImage.transform.localEulerAngles;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Patten = null;
    }

    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        if (press)
        {
            // The kit is set up again on every press, because the layer depends on this button's
            // category. Paint uses m_MakeupKit without a null check, so it relies on this press
            // having happened.
            InitMainMakeupKitData();
            SpaData.CharacterControl.FaceToCamera();
        }
    }

    private void InitMainMakeupKitData()
    {
        m_MakeupKit = SpaData.CharacterControl.DetailPaintKit;
        m_MakeupKit.SetCurrentCanvasLayer(m_category.GetPaintLayer());
        m_MakeupKit.IsEraseMode = false;
        // Brush size is half the mask width, rounded up by integer division: a width of 64 gives
        // 32 and a width of 65 gives 33.
        m_MakeupKit.CurrentBrush.SetSize((brushMask.width + 1) / 2);
        m_MakeupKit.CurrentPattern = m_Patten;
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        if (iconImage != null)
        {
            iconImage.transform.localEulerAngles = new Vector3(0f, 180f, -30f);
        }
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
        // Because the finished state is read here, a drag on a face that is already clean still
        // swaps the plant for the nozzle at drag end.
        m_finisehd = IsFinished();
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        Paint();
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        // The kit is assigned only on press, so drag end checks it before ending the stroke.
        if (m_MakeupKit != null)
        {
            m_MakeupKit.PaintEnd();
        }
        PlayAudioEffect(false);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }
        if (iconImage != null)
        {
            iconImage.transform.localEulerAngles = m_OriEular;
        }
        // Mask drags reopen the eyes only outside the cucumber state and let the mask control
        // judge the face. Other categories always reopen the eyes and, once finished, hide the
        // plant and show its nozzle.
        if (m_category == SpaCategory.Mask)
        {
            if (!SpaData.Instance.InCucumberState())
            {
                SpaData.CharacterControl.SetEyeOpenEnable(true);
            }
            if (m_MaskControl != null)
            {
                m_MaskControl.CheckFaceFinished();
            }
        }
        else
        {
            SpaData.CharacterControl.SetEyeOpenEnable(true);
            if (m_finisehd)
            {
                m_PlantControl.Hide();
                m_PlantControl.nozzle.Show();
            }
        }
        // While a paste item is active, SpaPasteButton has set isPasteMask, so scene dragging
        // stays off here.
        if (!SpaData.Instance.isPasteMask)
        {
            SpaData.Instance.canDrag = true;
        }
    }

    private void Paint()
    {
        // The icon's UI position is converted to a screen point, and the ray is tested only
        // against the head collider.
        var paintPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        RaycastHit hitInfo = CCCollider.GetColliderHit(m_TargetCollider, paintPos);
        if (hitInfo.collider != null)
        {
            // A hit paints at the hit's texture coordinate and checks the targets. A miss calls
            // PaintEnd and stops the sound instead.
            m_MakeupKit.Paint(hitInfo.textureCoord);
            CheckHitOverPos(hitInfo.textureCoord);
            PlayAudioEffect(true);
        }
        else
        {
            m_MakeupKit.PaintEnd();
            PlayAudioEffect(false);
        }
    }

    private void CheckHitOverPos(Vector2 pTargetPos)
    {
        if (m_finisehd)
        {
            return;
        }
        // A threshold of 0.0036 means a UV distance below 0.06. A target at (0.50, 0.50) and a hit
        // at (0.54, 0.54) give 0.0016 + 0.0016 = 0.0032, so that target is removed.
        var currentList = SpaData.Instance.m_PaintPosList;
        for (int i = 0; i < currentList.Count; i++)
        {
            if (Vector2.SqrMagnitude(currentList[i] - pTargetPos) < 0.0036f)
            {
                // At most one point is removed per call. The break right after RemoveAt means the
                // shifted indices are never visited.
                currentList.RemoveAt(i);
                if (!m_finisehd && IsFinished())
                {
                    m_finisehd = true;
                    SpaData.CharacterControl.PlayFaceEffect();
                    SpaData.CharacterControl.EraseTextures(m_category);
                }
                break;
            }
        }
    }
    public bool IsFinished()
    {
        // The list is shared through SpaData, so any button that removes points affects this
        // result.
        return SpaData.Instance.m_PaintPosList.Count == 0;
    }

    private void PlayAudioEffect(bool enable)
    {
        if (enable && !m_InPlaySound)
        {
            m_InPlaySound = true;
            TallenorAudio.PlayOnTarget(gameObject, "sound_effect/spa_01_cleanser", true);
        }
        else if (!enable && m_InPlaySound)
        {
            m_InPlaySound = false;
            TallenorAudio.StopOnTarget(gameObject);
        }
    }
}
