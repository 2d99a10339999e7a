/*
 * A scroll-list button for one hair shape. Create instantiates it from the HairDress category's
 * prefab, and InitInfo sets its icon and lock state from an icon index. The lock cycle is shifted
 * from the color buttons: remainder 0 is free, remainder 1 may wait for a term from this class's
 * list, and remainder 2 is marked IAP. A click on an unpurchased or term-locked item goes to the
 * lock control. Otherwise it raises onHairItemClick, reports the use under "salon_shape" and
 * clears a visible "new" marker.
 */
using ZenmeNia;
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonItemButton : TallenorScrollDragButton
{
    public int texture_index;
    [HideInInspector]
    public string selfName = string.Empty;
    [HideInInspector]
    public int selfSemester = -1;
    [SerializeField]
    private GameObject m_Selected;
    [SerializeField]
    private Image iconImage;

    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    private GameButtonStateControl m_ButtonStateControl;

    private string itemBtnName = string.Empty;

    [HideInInspector]
    public TallenorLockType selfPropertyLockType;


    [SerializeField]
    private GameObject m_New;

    public System.Action<HairSalonItemButton> onHairItemClick = delegate (HairSalonItemButton t)
    {

    };

    public static HairSalonItemButton Create(Transform parent)
    {
        HairSalonItemButton htd = TallenorLoad.Instantiate<HairSalonItemButton>(HairsalonCategory.HairDress.GetPrefabsName(), parent);
        return htd;
    }

    protected override void OnClick()
    {
        UnityEngine.Debug.LogError(m_ButtonStateControl.IsSemesterLock);

        if (m_ButtonStateControl != null)
        {
            if (!m_ButtonStateControl.IsPurchased ||m_ButtonStateControl.IsSemesterLock)
            {
                m_ButtonStateControl.Work();
                return;
            }
        }
        
        onHairItemClick(this);
        onWork();
        
        // The marker is hidden as soon as it is recorded, so each shown marker adds selfName to
        // the used list once.
        if (m_New.activeInHierarchy)
        {
            HideNew();
            HairSalonData.Instance.newItemsUsedList.Add(selfName);
        }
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

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
    }

    /// <summary>
    /// Expects a child GameButtonStateControl, because the control is used below with no null
    /// check.
    /// </summary>
    public void InitInfo(int pIconIndex)
    {

        texture_index = pIconIndex;
        bool isSemesterLock = false;
        int semLockIndex = 0;
        List<int> semesterList = new List<int>();
        semesterList = GetSemesterList();
        // The icon path pads the index, so 4 gives "item/girl_hair_004".
        string res = string.Format("item/girl_hair_{0:D3}", texture_index);
        TallenorSprite.SetSprite(iconImage, res);
        iconImage.SetNativeSize();


        itemBtnName = string.Format("hairsalon_shape_{0:D3}", pIconIndex);


        TallenorLockableItemData lid = new TallenorLockableItemData();
        lid.itemId = string.Format("hairsalon_shape_{0:D3}", pIconIndex);
        this.selfName = lid.itemId;
        lid.storeProductId = TallenorStoreID.AllItems;
        lid.price = 0;

        // Remainder 0 is free, remainder 1 is free but may be term-gated, and remainder 2 is IAP.
        if (pIconIndex % 3 == 0)
        {
            lid.lockType = TallenorLockType.Non;
        }
        else if (pIconIndex % 3 == 1)
        {
            lid.lockType = TallenorLockType.Non;
            // The term index is (pIconIndex - 1) / 3. Index 4 gives 1, so term 4; index 34 gives
            // 11, so term 18. Index 37 gives 12, which is clamped to 11.
            semLockIndex = (pIconIndex - 1) / 3;
            if (semLockIndex > semesterList.Count - 1)
            {
                semLockIndex = semesterList.Count - 1;
            }
            // The item is locked only while the current term is below the required one;
            // selfSemester keeps that term either way.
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


        // The flurry key uses a one-based, unpadded number, so pIconIndex 4 gives "Hair
        // Salon_shape_5", unlike the zero-based padded item id.
        lid.flurryKey = "Hair Salon_shape_" + (pIconIndex + 1);
        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        if (isSemesterLock)
        {
            m_ButtonStateControl.IsSemesterLock = true;
            m_ButtonStateControl.lockTypeIsSemester = true;
            m_ButtonStateControl.SemesterNum = semesterList[semLockIndex];
        }
        m_ButtonStateControl.InitState(lid, dressStateModel);
        m_ButtonStateControl.OnReleased = OnClick;
        lockData = lid;

    }
    /// <summary>
    /// Index 1 is free. Otherwise (index - 1) % 3 picks the price: 1 gives 300, 2 gives 400 and 0
    /// gives 500. So 5 costs 300, 4 costs 500, and 0 (remainder -1) costs 500.
    /// </summary>
    private int GetPrice(int index)
    {
        if (index == 1)
        {
            return 0;
        }
        int price = (index - 1) % 3;
        if (price == 1)
        {
            return 300;
        }
        else if (price == 2)
        {
            return 400;
        }
        return 500;
    }
    private List<int> GetSemesterList()
    {
        // Twelve required terms in ascending order, read by term index.
        return new List<int>{3,4,5,6,7,8,9,10,12,14,16,18};
    }
    [Inject]
    public GameGlobalData globalData { get; set; }
    private TallenorLockableItemData lockData;
    /// <summary>
    /// InitInfo never renames the GameObject, so this reports the name it already has rather than
    /// selfName.
    /// </summary>
    private void onWork()
    {
        globalData.AddUsedItems("salon_shape", name, lockData.lockType);
    }
}
