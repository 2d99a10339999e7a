/*
 * A scroll-list button for one paint color used with the hair brush. Create instantiates it from a
 * prefab, and InitInfo sets its swatch and brush sprites, its paint data and its lock state. Lock
 * kinds cycle by sort index in threes, and the middle slot of each three can wait for a term from
 * this class's own list. The item id comes from the sort index, while the GameObject is named
 * after the texture index. A click goes to the lock control while the item is unpurchased or
 * term-locked; otherwise it raises onHairColorClick, records the use and clears a visible "new"
 * marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class HairSalonColorButton : TallenorScrollDragButton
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
    private GameButtonStateControl m_ButtonStateControl;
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
    private TallenorLockableItemData lockData;

    public System.Action<HairSalonColorButton> onHairColorClick = delegate (HairSalonColorButton t)
    {

    };

    public static HairSalonColorButton Create(Transform parent)
    {
        HairSalonColorButton htd = TallenorLoad.Instantiate<HairSalonColorButton>("hair_button_color", parent);
        return htd;
    }

    /// <summary>
    /// Expects a child GameButtonStateControl, because the control is used below with no null
    /// check.
    /// </summary>
    public void InitInfo(HairPaintColorControl paint, int texture_index, int sort_index)
    {
        this.texture_index = texture_index;
        bool isSemesterLock = false;
        int semLockIndex = 0;
        List<int> semesterList = new List<int>();
        semesterList = GetSemesterList();
        TallenorSprite.SetSprite(iconImage, string.Format("item/hair_color_{0:D3}", texture_index));
        // The brush sprite uses the same padded index as the swatch, so 12 gives
        // "item/hair_brush_012".
        TallenorSprite.SetSprite(m_ToolImage, string.Format("item/hair_brush_{0:D3}", texture_index));
        iconImage.SetNativeSize();
        m_PaintData = HairColorData.Instance.GetPaintData(texture_index);
        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        TallenorLockableItemData lid = new TallenorLockableItemData();
        // The id comes from the sort index, so 8 gives "Hair Salon_color_008". It is also stored
        // as selfName for the shared used list.
        lid.itemId = string.Format("Hair Salon_color_{0:D3}", sort_index);
        this.selfName = lid.itemId;
        lid.storeProductId = TallenorStoreID.AllItems;
        lid.price = 0;
        // Remainder 1 is free, remainder 2 is free but may be term-gated, and remainder 0 is
        // marked IAP.
        if (sort_index % 3 == 1)
        {
            lid.lockType = TallenorLockType.Non;
        }
        else if (sort_index % 3 == 2)
        {
            lid.lockType = TallenorLockType.Non;
            // Here the term index is sort_index divided by three. Example: sort_index
            // 5 gives 1, which is term 7.
            semLockIndex = sort_index / 3;
            // Any index past the last entry is clamped to it, so sort_index 17 and above all wait
            // for term 18.
            if (semLockIndex > semesterList.Count - 1)
            {
                semLockIndex = semesterList.Count - 1;
            }
            // Reaching the required term unlocks the item; selfSemester records that term in both
            // branches.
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
        // The flurry key is the item id itself.
        lid.flurryKey = lid.itemId;
        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        // The term-lock flags go on the control only when the current term is still too low.
        if (isSemesterLock)
        {
            m_ButtonStateControl.IsSemesterLock = true;
            m_ButtonStateControl.lockTypeIsSemester = true;
            m_ButtonStateControl.SemesterNum = semesterList[semLockIndex];
        }
        m_ButtonStateControl.InitState(lid, dressStateModel);
        m_ButtonStateControl.OnReleased = OnClick;
        lockData = lid;
        // The rename happens last and uses the texture index, so 3 gives "hair_button_color_003".
        // onWork reports this name.
        this.name = string.Format("hair_button_color_{0:D3}", texture_index);
    }

    private List<int> GetSemesterList()
    {
        // Required terms in ascending order, read by sort_index / 3.
        return new List<int>{4,  7, 10, 13, 16,18 };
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

    /// <summary>
    /// base.OnClick runs first. A locked or unpurchased item then stops at the lock control.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        if (m_ButtonStateControl != null)
        {
            if (!m_ButtonStateControl.IsPurchased ||m_ButtonStateControl.IsSemesterLock)
            {
                m_ButtonStateControl.Work();
                return;
            }
        }

        onHairColorClick(this);
        onWork();

        // The name goes into the used list once per visible marker, because the marker is hidden
        // right away.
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

    /// <summary>
    /// Maps (index - 1) % 3 to a price. Index 5 gives 1, so 400; index 4 gives 0, so 300. Index 0
    /// gives -1 in C#, which falls through to 500.
    /// </summary>
    private int GetPrice(int index)
    {
        int price = (index - 1) % 3;
        if (price == 0)
        {
            return 300;
        }
        else if (price == 1)
        {
            return 400;
        }
        return 500;
    }
    [Inject]
    public GameGlobalData globalData { get; set; }
    private void onWork()
    {
        globalData.AddUsedItems("salon_color", name, lockData.lockType);
    }
}
