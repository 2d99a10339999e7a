/*
 * A scroll-list button for one automatic hair color. Create instantiates it from a prefab, and
 * InitInfo loads its icon and paint data by texture index, then sets up the lock state from the
 * sort index. Sort indices cycle in threes: remainder 1 is free, remainder 2 is free but may wait
 * for a term from a fixed list, and remainder 0 is an in-app purchase. While the item is
 * unpurchased or term-locked, a click goes to the child lock control. Otherwise it raises
 * onHairColorClick, records the use in global data and clears a visible "new" marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class HairSalonColorAutoButton : TallenorScrollDragButton
{
    public int texture_index;

    [HideInInspector]
    public string selfName = string.Empty;
    [HideInInspector]
    public int selfSemester = -1;
    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private Image m_ToolImage;

    [SerializeField]
    private GameObject m_Selected;
    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }
    private HairPaintingData m_PaintData;
    public HairPaintingData PaintData
    {
        get
        {
            return m_PaintData;
        }
    }

    [HideInInspector]
    public TallenorLockType selfPropertyLockType;


    [SerializeField]
    private GameObject m_New;
    protected GameButtonStateControl m_ButtonState;
    private TallenorLockableStateControl m_StateControl;

    public System.Action<HairSalonColorAutoButton> onHairColorClick = delegate (HairSalonColorAutoButton t)
    {

    };

    public static HairSalonColorAutoButton Create(Transform parent)
    {
        HairSalonColorAutoButton htd = TallenorLoad.Instantiate<HairSalonColorAutoButton>("hair_button_colorauto", parent);
        return htd;
    }

    public void InitInfo(int texture_index, int sort_index)
    {
        this.texture_index = texture_index;
        // The icon path pads the texture index to three digits, so 7 becomes
        // "item/hair_color_007".
        TallenorSprite.SetSprite(iconImage, string.Format("item/hair_color_{0:D3}", texture_index));
        iconImage.SetNativeSize();
        m_PaintData = HairColorData.Instance.GetPaintData(texture_index);
        // The GameObject is renamed from the sort index, so 5 gives "Hair salon_color_auto_005".
        // The same name becomes the lock item id and the name onWork reports.
        this.name = string.Format("Hair salon_color_auto_{0:D3}", sort_index);
        InitStateControl(sort_index, name);
    }

    /// <summary>
    /// base.OnClick runs on every click, before the lock check.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        if (m_ButtonState != null)
        {
            // An unpurchased or term-locked item hands the click to the lock control and returns,
            // so the callback and use recording happen only for usable items.
            if (!m_ButtonState.IsPurchased || m_ButtonState.IsSemesterLock)
            {
                m_ButtonState.Work();
                return;
            }
        }

        onHairColorClick(this);
        onWork();

        // The used-list entry is added only while the marker is visible, and hiding it right away
        // stops later clicks from adding it again.
        if (m_New.activeInHierarchy)
        {
            HideNew();
            HairSalonData.Instance.newItemsUsedList.Add(selfName);
        }
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
    }

    public void ShowNew()
    {
        if (m_New != null)
        {
            m_New.SetActive(true);
        }
    }

    public void HideNew()
    {
        if (m_New != null)
        {
            m_New.SetActive(false);
        }
    }
    [Inject]
    public TallenorDressStateModel dressStateModela { get; set; }
    /// <summary>
    /// With no child GameButtonStateControl nothing is set up, and OnClick then skips its lock
    /// check.
    /// </summary>
    public void InitStateControl(int index, string keyname)
    {
        bool isSemesterLock = false;
        int semLockIndex = 0;
        List<int> semesterList = new List<int>();
        semesterList = GetSemesterList();
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {

        }
        else
        {
            TallenorLockableItemData lid = new TallenorLockableItemData();
            lid.itemId = keyname;
            this.selfName = lid.itemId;
            lid.storeProductId = TallenorStoreID.AllItems;
            lid.price = 0;


            // The remainder of index divided by 3 picks the lock kind: 1 is free, 2 may be
            // term-gated, and 0 is marked IAP in both lockType and selfPropertyLockType.
            if (index % 3 == 1)
            {
                lid.lockType = TallenorLockType.Non;
            }
            else if (index % 3 == 2)
            {
                lid.lockType = TallenorLockType.Non;
                // The term index is (index - 1) / 3. Index 5 gives 1, so term 6; index 17 gives 5,
                // so term 17. Index 20 gives 6, which is clamped to 5.
                semLockIndex = (index - 1) / 3;
                if (semLockIndex > semesterList.Count - 1)
                {
                    semLockIndex = semesterList.Count - 1;
                }
                // The item stays locked only while the current term is below the required one.
                // selfSemester keeps the required term either way.
                if (recordStateModel.CurSemester >= semesterList[semLockIndex])
                {
                    isSemesterLock = false;
                }
                else
                {
                    isSemesterLock = true;
                }

                selfSemester = semesterList[semLockIndex];
            }
            else
            {
                lid.lockType = TallenorLockType.IAP;
                selfPropertyLockType = TallenorLockType.IAP;
            }
            if (isSemesterLock)
            {
                m_ButtonState.IsSemesterLock = true;
                m_ButtonState.lockTypeIsSemester = true;
                m_ButtonState.SemesterNum = semesterList[semLockIndex];
            }
            lid.flurryKey = keyname;
            // InitState receives the dressStateModela property, not dressStateModel.
            m_ButtonState.InitState(lid, dressStateModela);
            m_ButtonState.OnReleased = OnClick;
            lockData = lid;
        }
    }

    private List<int> GetSemesterList()
    {
        // Required terms in ascending order, read by term index.
        return new List<int>{3, 6, 9, 12, 15,17};
    }
    [Inject]
    public GameGlobalData globalData { get; set; }
    private TallenorLockableItemData lockData;
    /// <summary>
    /// Reports the use under "salon_color" with the GameObject name and the lock type chosen in
    /// InitStateControl.
    /// </summary>
    private void onWork()
    {
        globalData.AddUsedItems("salon_color", name, lockData.lockType);
    }
}
