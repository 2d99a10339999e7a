/*
 * A selectable item button in the stage designer list. CreateItemButton builds one from the item's
 * prefab. InitInfo names it, sets its icon and reads its selected and locked state from the
 * injected stage data. Taps on a locked item go to the lock control, and other taps dispatch the
 * item click signal. The button redraws its selection mark each time the item select signal fires.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

   
public class StageDesignItemButton : ZenmeNia.TallenorUINormalButton
{
    public Image iconImage;
    public Image iconSelectImage;

    public StageItemData selfData;
    private bool selectStatus;

    private GameButtonStateControl buttonStateControl;

    [Inject]
    public Game.GameGlobalData globalData { get; set; }
    [Inject]
    public StageDesignData stageData { get; set; }
    [Inject]
    public ZenmeNia.TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }

    public static void CreateItemButton(StageItemData pItemData, Transform pParent)
    {
        GameObject newItemButton = Resources.Load<GameObject>(pItemData.uiPrefab);
        newItemButton = Object.Instantiate<GameObject>(newItemButton);
        // SetParent keeps world scale by default, so the scale is reset to one after parenting.
        newItemButton.transform.SetParent(pParent);
        newItemButton.transform.localScale = Vector3.one;
        var button = newItemButton.GetComponent<StageDesignItemButton>();
        button.InitInfo(pItemData);
    }

    public void InitInfo(StageItemData pItemData)
    {
        selfData = pItemData;
        // The name is built from the scene, dance type, stage type and 1-based position; for
        // example, the third child of a Ballet Floor list ends in Ballet_Floor_3. The button is
        // parented first, so a picker button placed ahead of the items counts toward the position.
        // Selection matches on this name through itemId.
        name = string.Format("{0}_{1}_{2}_{3}", Game.GameFlurry.GetSceneFlurryName(globalData.CurSceneID), stageData.curDanceType, selfData.curStageType, transform.GetSiblingIndex() + 1);
        selfData.itemId = name;

        iconImage.sprite = Resources.Load<Sprite>(selfData.uiContent);
        iconImage.SetNativeSize();

        InitStatus();
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        stageData.curStageItemSelectSignal.AddListener(OnStageItemSelectEvent);
        storeUpdateSignal.AddListener(StoreUpdateEvent);
    }

    protected override void OnUnRegister()
    {
        stageData.curStageItemSelectSignal.RemoveListener(OnStageItemSelectEvent);
        storeUpdateSignal.RemoveListener(StoreUpdateEvent);

        base.OnUnRegister();
    }

    protected override void OnClick()
    {
        // A locked item stores the store context in GameFlurry and lets the lock control handle
        // the tap instead of selecting the item.
        if (buttonStateControl != null && buttonStateControl.IsLocked)
        {
            Game.GameFlurry.miniStorePrefix = "stagedesign";
            Game.GameFlurry.miniStoreDanceType = stageData.curDanceType;
            buttonStateControl.Work();
        }
        else
        {
            base.OnClick();
            stageData.curStageItemClickSignal.Dispatch(selfData);
        }
    }

    public bool isSelect { get { return selectStatus; } }

    public void InitStatus()
    {
        // The picker button is selected once a song has been picked. Other music items are
        // selected when their prefab is the current music, and every other type asks the stage
        // data whether its prefab is chosen.
        if (selfData.curStageType == StageType.Music)
        {
            if (selfData.itemId == stageData.appleMusicBtn)
            {
                selectStatus = stageData.havePickedSong;
            }
            else
            {
                selectStatus = stageData.curMusicName == selfData.instancePrefab;
            }
        }
        else
        {
            selectStatus = stageData.haveSelect(selfData.instancePrefab);
        }

        SetSelectStatus(selectStatus);
        InitLockStatus();
    }

    public void SetSelectStatus(bool pStatus)
    {
        selectStatus = pStatus;
        iconSelectImage.gameObject.SetActive(selectStatus);
    }

    private void OnStageItemSelectEvent(StageItemData pClickItem)
    {
        // A null item clears every button, otherwise only the one whose generated itemId matches is selected.
        SetSelectStatus(pClickItem != null && pClickItem.itemId == selfData.itemId);
    }

    [Inject]
    public ZenmeNia.TallenorDressStateModel dressStateModel { get; set; }

    private void InitLockStatus()
    {
        // The lock control is looked up once and cached. A button without one skips lock handling.
        if (buttonStateControl == null)
        {
            buttonStateControl = GetComponentInChildren<GameButtonStateControl>();
            if (buttonStateControl == null) { return; }
        }

        ZenmeNia.TallenorLockableItemData data = new ZenmeNia.TallenorLockableItemData();
        data.itemId = name;
        data.storeProductId = globalData.GetStoreIdByDance(stageData.curDanceType);
        data.price = selfData.price;

        data.lockType = selfData.lockType;

        // 全解锁了
        if (globalData.IsPurchased(Game.TallenorStoreID.AllItems))
        {
            data.lockType = ZenmeNia.TallenorLockType.Non;
        }

        buttonStateControl.InitState(data, dressStateModel);
        // Releasing the lock control routes back through OnClick.
        buttonStateControl.OnReleased = OnClick;
    }


    private void StoreUpdateEvent()
    {
        // Only an AllItems purchase causes a refresh; other store updates leave the lock state as
        // it is.
        if (globalData.IsPurchased(Game.TallenorStoreID.AllItems))
        {
            InitLockStatus();
        }
    }
}
