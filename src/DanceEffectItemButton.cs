/*
 * A scroll-list button for one dance effect item. CreateItemButton loads the prefab named by the
 * item data, parents it and calls InitInfo, which names the item, loads its icon and then sets its
 * selection and lock state. Selection stays in step with other buttons through the effect select
 * signal. Clicks send the click signal unless a child GameButtonStateControl reports the item
 * unpurchased or semester-locked, in which case the control's Work runs instead. A "new" marker is
 * shown at most once per item, tracked by recordStateModel's shown list, both at init and on store
 * updates.
 */
using Game;
using strange.extensions.mediation.impl;
using ZenmeNia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class DanceEffectItemButton : TallenorScrollDragButton
{
    public Image iconImage;
    public Image iconSelectImage;
    public Image iconNormalImage;
    public Action onDrag;

    private int selfOrderIndex;

    [SerializeField]
    private GameObject m_New;

    public static DanceEffectItemButton CreateItemButton(EffectItemData pItemData, Transform pParent, int pIndex)
    {
        // The variable first holds the loaded asset and then the scene instance that replaces it.
        var mPefab = Resources.Load<GameObject>(pItemData.uiPrefab);
        mPefab = GameObject.Instantiate(mPefab);
        mPefab.transform.SetParent(pParent);
        mPefab.transform.localScale = Vector3.one;
        var mItem = mPefab.GetComponent<DanceEffectItemButton>();
        mItem.InitInfo(pItemData, pIndex);
        return mItem;
    }

    [Inject]
    public GameGlobalData globalData
    {
        get;
        set;
    }

    [Inject]
    public DanceEffectData effectData
    {
        get;
        set;
    }

    public EffectItemData selfData;

    private string itemName = string.Empty;
    private int pSemesterLock = -1;

    public void InitInfo(EffectItemData pItemData, int pIndedx)
    {
        selfData = pItemData;
        // InitInfo reads the injected globalData and effectData, so injection must be done before
        // it runs. The index is shown 1-based, so index 0 gives a name ending in "_1".
        name = string.Format("{0}_{1}_{2}_{3}", GameFlurry.GetSceneFlurryName(globalData.CurSceneID),
            effectData.curDanceType, selfData.curEffectType, pIndedx + 1);
        // Uses the fixed "show" prefix in place of the scene name, so the key is the same in every
        // scene; it marks the item in EffectShowedNewSemesterList.
        itemName = string.Format("{0}_{1}_{2}_{3}", "show",
            effectData.curDanceType, selfData.curEffectType, pIndedx + 1);

        selfData.itemId = name;//记录Item的Id信息
        // The sibling index at this moment is later passed to GetSemesterLockNum, so the order of
        // items under the parent decides their semester lock.
        selfOrderIndex = transform.GetSiblingIndex();
        iconImage.sprite = Resources.Load<Sprite>(selfData.uiContent);
        iconImage.SetNativeSize();

        InitStatus();
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        storeUpdate.AddListener(RefreshNew);
        effectData.curEffectItemSelectSignal.AddListener(OnStageItemSelectEvent);
    }

    protected override void OnUnRegister()
    {
        effectData.curEffectItemSelectSignal.RemoveListener(OnStageItemSelectEvent);
        storeUpdate.RemoveListener(RefreshNew);
        base.OnUnRegister();
    }

    protected override void OnClick()
    {
        // With no state control the item is never locked, and the click goes straight through.
        if (m_ButtonState != null && (!m_ButtonState.IsPurchased || m_ButtonState.IsSemesterLock))
        {
            m_ButtonState.Work();
            return;
        }
        base.OnClick();
        HideNew();
        effectData.curEffectItemClickSignal.Dispatch(selfData);
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        // After the base drag handling, the owner is told through the onDrag callback.
        onDrag();
    }

    #region 选中状态

    private bool selectStatus = false;

    public bool isSelect
    {
        get { return selectStatus; }
    }

    public void InitStatus()
    {
        // When showUiSelect is off, the select image can still be activated but draws transparent.
        if (selfData == null || !selfData.showUiSelect)
        {
            iconSelectImage.color = Color.clear;
        }

        // Selection is restored from effectData by itemId, so a rebuilt button shows its earlier
        // choice.
        selectStatus = effectData.haveSelect(selfData.itemId);
        SetSelectStatus(selectStatus);
        InitStateControl();
    }

    public void SetSelectStatus(bool pStatus)
    {
        selectStatus = pStatus;
        iconNormalImage.gameObject.SetActive(!selectStatus);
        iconSelectImage.gameObject.SetActive(selectStatus);
    }

    /// <summary>
    /// Unique-select items act like radio buttons within one effect type: if A and B share a type
    /// and A is clicked with true, A is selected and B is cleared. Other items react only to their
    /// own id.
    /// </summary>
    private void OnStageItemSelectEvent(EffectItemData pClickItem, bool pSelect)
    {
        if (pClickItem == null)
        {
            return;
        }
        //如果点了itme是互斥的 查找互斥候选项
        if (selfData.uniqueSelect)
        {
            //若点击的Item特效类型和自身类型一样
            if (pClickItem.curEffectType == selfData.curEffectType)
            {
                //若点的Item包含自身则置为所传入的状态,若不包含则置为非选中。
                if (pClickItem.itemId == selfData.itemId) SetSelectStatus(pSelect);
                else SetSelectStatus(false);
            }
        }
        else
        {
            if (pClickItem.itemId == selfData.itemId)
                SetSelectStatus(pSelect);
        }
    }

    #endregion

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

    private void RefreshNew()
    {
        // pSemesterLock stays -1 until InitStateControl finds a state control, so this does
        // nothing for unlocked or uninitialised items.
        if (gameGlobalData.IsPurchased(TallenorStoreID.AllItems)
            && !recordStateModel.EffectShowedNewSemesterList.Contains(itemName)
            && pSemesterLock > 0)
        {
            recordStateModel.EffectShowedNewSemesterList.Add(itemName);
            ShowNew();
        }
    }

    [Inject]
    public TallenorDressStateModel dressStateModel { set; get; }
    [Inject]
    public GameRecordStateModel recordStateModel { set; get; }
    [Inject]
    public GameGlobalData gameGlobalData { set; get; }

    [Inject]
    public TallenorStoreUpdateStateSignal storeUpdate { set; get; }

    protected GameButtonStateControl m_ButtonState;

    public void InitStateControl()
    {
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }

        // The lock data uses the all-items product at price 0 with lock type Non, and reuses
        // itemId as the flurry key.
        TallenorLockableItemData lockItemData = new TallenorLockableItemData();
        lockItemData.itemId = selfData.itemId;
        lockItemData.storeProductId = TallenorStoreID.AllItems;
        lockItemData.price = 0;
        lockItemData.lockType = TallenorLockType.Non;
        lockItemData.flurryKey = selfData.itemId;

        pSemesterLock = effectData.GetSemesterLockNum(selfOrderIndex);

        // For example, with a lock of 3 and current semester 2 the button is locked and shows 3;
        // at semester 3 it is not locked.
        if (pSemesterLock > 0 && recordStateModel.CurSemester < pSemesterLock)
        {
            m_ButtonState.lockTypeIsSemester = true;

            m_ButtonState.IsSemesterLock = true;
            m_ButtonState.SemesterNum = pSemesterLock;
        }

        // Owning all items shows the marker for any semester-locked item whatever the semester.
        // Otherwise the marker waits until the semester is reached. The name is recorded before it
        // is shown, so each item shows it only once.
        if (gameGlobalData.IsPurchased(TallenorStoreID.AllItems))
        {
            if (!recordStateModel.EffectShowedNewSemesterList.Contains(itemName)
             && pSemesterLock > 0)
            {
                recordStateModel.EffectShowedNewSemesterList.Add(itemName);
                ShowNew();
            }
        }
        else if (pSemesterLock > 0
            && recordStateModel.CurSemester >= pSemesterLock
            && !recordStateModel.EffectShowedNewSemesterList.Contains(itemName))
        {
            recordStateModel.EffectShowedNewSemesterList.Add(itemName);
            ShowNew();
        }
        // The semester flags are set before InitState runs.
        m_ButtonState.InitState(lockItemData, dressStateModel);
        // Release goes through OnClick, so the lock check above also applies to the state
        // control's own release.
        m_ButtonState.OnReleased = OnClick;
    }
}
