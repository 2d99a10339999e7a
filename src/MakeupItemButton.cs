/*
 * Builds each makeup list entry from its TallenorMakeupItemData, sets up its lock state through a
 * child GameButtonStateControl, and turns taps and drags into applying or painting. A locked item
 * does not dispatch either signal: a tap goes to the button state's Work, and a drag is ignored.
 * Drag painting depends on OnStartDarg running first, because it sets m_IsPainting and looks up
 * the makeup control and the face collider. OnCCDragMove then paints with these, and OnCCDragEnd
 * clears the flag and closes the stroke.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// A makeup item in the item list. A tap applies it (MakeupItemClickSignal); dragging it out of the
/// list (MakeupItemDragStartSignal) paints with it through the scene's TallenorMakeupControl
/// wherever DragTarget is over the face, until it is let go. Items follow the salon's lock cycle:
/// index % 3 == 0 is free, 1 opens with a term, 2 is a purchase item.
/// </summary>
public class MakeupItemButton : TallenorScrollDragButton
{
    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private GameObject m_Selected;
    [SerializeField]
    private GameObject m_New;

    [HideInInspector]
    public string selfName = string.Empty;
    [HideInInspector]
    public int selfSemester = -1;
    [HideInInspector]
    public TallenorLockType selfPropertyLockType;

    [Inject]
    public MakeupItemClickSignal itemClickSignal { get; set; }
    [Inject]
    public MakeupItemDragStartSignal itemDragStartSignal { get; set; }
    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    private TallenorMakeupItemData m_ItemData;
    private GameButtonStateControl m_ButtonState;
    private bool m_IsPainting;
    private TallenorMakeupControl m_MakeupControl;
    private MeshCollider m_FaceCollider;

    public TallenorMakeupItemData MakeupItemData
    {
        get { return m_ItemData; }
    }

    /// <summary>
    /// The part that follows the finger while the item is dragged.
    /// </summary>
    public Transform DragTarget
    {
        get { return m_DragTrans != null ? m_DragTrans : transform; }
    }

    public static MakeupItemButton Create(string path, Transform parent)
    {
        return TallenorLoad.InstantiateOrCreate<MakeupItemButton>(path, parent, TallenorLoad.TransStayOption.Non);
    }

    public void InitInfo(TallenorMakeupItemData data)
    {
        m_ItemData = data;
        // The name is the lower-case category plus the index padded to three digits, so index 5
        // ends in "_005". It also serves as the lock item id and as part of the analytics key.
        name = string.Format("makeup_{0}_{1:D3}", data.Category.ToString().ToLower(), data.m_Index);
        selfName = name;
        if (m_Icon != null && data.m_IconPaths != null && data.m_IconPaths.Length > 0)
        {
            TallenorSprite.SetSprite(m_Icon, data.m_IconPaths[0]);
        }
        InitLockState(data.m_Index);
    }

    private void InitLockState(int index)
    {
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        var lid = new TallenorLockableItemData();
        lid.itemId = selfName;
        lid.storeProductId = TallenorStoreID.AllItems;
        lid.price = 0;
        lid.lockType = TallenorLockType.Non;
        bool isSemesterLock = false;
        // Indices 1, 4, 7 and so on are term locks, with (index - 1) / 3 picking the semester and
        // clamped to the last entry. For example, index 7 gives 2 and semester 5, while index 40
        // gives 13, clamped to 11, and semester 18. Index 0 skips this branch and, since 0 % 3 is
        // 0, stays free.
        if (index > 0 && index % 3 == 1)
        {
            var semesterList = new List<int> { 3, 4, 5, 6, 7, 8, 9, 10, 12, 14, 16, 18 };
            int semLockIndex = Mathf.Min((index - 1) / 3, semesterList.Count - 1);
            selfSemester = semesterList[semLockIndex];
            // The item stays locked while the current semester is below the one it needs.
            isSemesterLock = recordStateModel.CurSemester < selfSemester;
        }
        else if (index % 3 == 2)
        {
            lid.lockType = TallenorLockType.IAP;
            selfPropertyLockType = TallenorLockType.IAP;
        }
        lid.flurryKey = string.Format("{0}_{1}", GameFlurry.GetSceneFlurryName(TallenorRoot.GetInstance<GameGlobalData>().CurSceneID), selfName);
        // Without a GameButtonStateControl child the item gets no lock state, so IsLocked is false
        // and it behaves as free.
        if (m_ButtonState == null)
        {
            return;
        }
        if (isSemesterLock)
        {
            m_ButtonState.IsSemesterLock = true;
            m_ButtonState.lockTypeIsSemester = true;
            m_ButtonState.SemesterNum = selfSemester;
        }
        m_ButtonState.InitState(lid, dressStateModel);
        // Releasing the button state also runs OnClick, so every tap passes the same lock check.
        m_ButtonState.OnReleased = OnClick;
    }

    private bool IsLocked
    {
        // Locked when the button state reports the item as not purchased or still term-locked.
        // With no button state, nothing is locked.
        get { return m_ButtonState != null && (!m_ButtonState.IsPurchased || m_ButtonState.IsSemesterLock); }
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (IsLocked)
        {
            m_ButtonState.Work();
            return;
        }
        HideNew();
        itemClickSignal.Dispatch(this);
    }

    protected override void OnStartDarg()
    {
        base.OnStartDarg();
        if (IsLocked)
        {
            return;
        }
        m_IsPainting = true;
        HideNew();
        itemDragStartSignal.Dispatch(this);
        // The control and the face collider are looked up once per drag and then reused by every
        // move.
        m_MakeupControl = FindObjectOfType<TallenorMakeupControl>();
        m_FaceCollider = GetFaceCollider();
    }

    private MeshCollider GetFaceCollider()
    {
        var role = roleControl.CurRole;
        if (role == null)
        {
            return null;
        }
        var head = role.Body.GetRenderer(TallenorRoleRendererID.Head);
        var collider = head.GetComponent<MeshCollider>();
        // A raycast's texture coordinate needs a MeshCollider, so the head gets one built from its
        // shared mesh when it has none.
        if (collider == null)
        {
            collider = head.gameObject.AddComponent<MeshCollider>();
            collider.sharedMesh = head.sharedMesh;
        }
        return collider;
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        // Paints only after a drag that began unlocked, and only while the current move type is
        // the default drag type.
        if (!m_IsPainting || m_DefaultDragType != CurMoveType)
        {
            return;
        }
        if (m_MakeupControl == null || m_FaceCollider == null)
        {
            return;
        }
        // The drag target's UI position is turned into a screen position and cast against the face
        // alone. A miss paints nothing for that move, but the stroke stays open.
        RaycastHit hit = CCCollider.GetColliderHit(m_FaceCollider, CCTool.GetUIToScreenPos(DragTarget.position));
        if (hit.collider != null)
        {
            m_MakeupControl.Paint(hit.textureCoord);
        }
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        if (!m_IsPainting)
        {
            // A drag that began on a locked item never set the flag, so its end does nothing.
            return;
        }
        m_IsPainting = false;
        if (m_MakeupControl != null)
        {
            m_MakeupControl.PaintEnd();
        }
    }

    public void SetSelected()
    {
        if (m_Selected != null)
        {
            m_Selected.SetActive(true);
        }
    }

    public void SetUnselected()
    {
        if (m_Selected != null)
        {
            m_Selected.SetActive(false);
        }
    }

    public void ShowNew()
    {
        if (m_New != null)
        {
            m_New.SetActive(true);
        }
    }

    private void HideNew()
    {
        if (m_New != null && m_New.activeSelf)
        {
            m_New.SetActive(false);
        }
    }
}
