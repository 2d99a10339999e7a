/*
 * Drives one selectable music item in the contest screen's scrolling list. CreateItemButton only
 * instantiates the prefab, and Init then binds a StageItemData, derives the object's name and
 * applies the lock state. Clicks take one of two paths. While a GameButtonStateControl child
 * reports itself locked, the click goes to that control. Otherwise the item is selected and
 * announced through contestData's click signal. Drag start and end are also reported through
 * contestData so listeners can tell a scroll drag from a tap.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ContestMusicItemButton : TallenorScrollDragButton
{
    public Image iconImage;

    public GameObject iconSelectImage;

    [Inject]
    public Game.GameGlobalData globalData { get; set; }

    [Inject]
    public ContestData contestData { get; set; }

    [Inject]
    public StageDesignData stageData { get; set; }

    [HideInInspector]
    public int buttonIndex;

    [HideInInspector]
    public int RVIndex;

    public StageItemData selfData;

    private string RVkey = string.Empty;

    public static ContestMusicItemButton CreateItemButton(StageItemData data, Transform parent)
    {
        // Returns the new button without any data bound; callers must set buttonIndex and then
        // call Init.
        ContestMusicItemButton newAnswerButton = TallenorLoad.InstantiateOrCreate<ContestMusicItemButton>("ContestMusicItemButton", parent, TallenorLoad.TransStayOption.Local);
        return newAnswerButton;
    }

    public void Init(StageItemData data)
    {
        selfData = data;
        // buttonIndex must be set before Init because it ends the name, for example index 2 gives
        // a name ending "_music_2". The same string becomes selfData.itemId here, and
        // InitLockStatus later uses it as the lock item id and flurry key.
        name = string.Format("{0}_{1}_{2}_{3}", Game.GameFlurry.GetSceneFlurryName(globalData.CurSceneID), contestData.danceType, "music", buttonIndex);
        selfData.itemId = name;
        TallenorSprite.SetSprite(iconImage, selfData.uiContent,false);
        // Resizes the image to the sprite's own pixel size, so layout follows each icon's artwork.
        iconImage.SetNativeSize();
        InitState();
    }


    private bool selectStatus = false;
    public bool isSelect
    {
        get { return selectStatus; }
    }
    /// <summary>
    /// Only toggles the highlight object; nothing here deselects other items in the list.
    /// </summary>
    public void SetSelectStatus(bool pStatus)
    {
        selectStatus = pStatus;
        if (pStatus)
        {
            iconSelectImage.SetActive(true);
        }
        else
        {
            iconSelectImage.SetActive(false);
        }
    }

    protected override void OnClick()
    {
        // A missing state control counts as unlocked, so the item behaves as freely selectable.
        if (buttonStateControl != null && buttonStateControl.IsLocked)
        {
            // The two static GameFlurry fields are set before Work() so that anything Work
            // triggers reads this item's dance type.
            Game.GameFlurry.miniStorePrefix = "all items";
            Game.GameFlurry.miniStoreDanceType = contestData.danceType;
            buttonStateControl.Work();
        }
        else
        {
            base.OnClick();
            // The item whose id equals stageData.appleMusicBtn is never highlighted, but its click
            // is still dispatched below.
            if (selfData.itemId != stageData.appleMusicBtn)
            {
                SetSelectStatus(true);
            }
            contestData.contestMusicButtonClickSignal.Dispatch(this);
        }
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        contestData.contestMusicButtonOndragSignal.Dispatch(true);
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        contestData.contestMusicButtonOndragSignal.Dispatch(false);
    }

    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }

    private GameButtonStateControl buttonStateControl;
    /// <summary>
    /// The state control is searched for once and then cached; when the prefab has none, lock
    /// handling is skipped entirely.
    /// </summary>
    private void InitLockStatus()
    {

        if (buttonStateControl == null)
        {
            buttonStateControl = this.GetComponentInChildren<GameButtonStateControl>();

            if (buttonStateControl == null) return;
        }

        TallenorLockableItemData stateData = new TallenorLockableItemData();
        stateData.itemId = name;
        stateData.storeProductId = globalData.GetStoreIdByDance(contestData.danceType);
        stateData.price = 0;
        stateData.lockType = selfData.lockType;
        // The flurry key reuses the derived item name.
        stateData.flurryKey = stateData.itemId;
        // Owning the AllItems store entry overrides the item's own lock type, so every item opens.
        if (globalData.IsPurchased(Game.TallenorStoreID.AllItems))
        {
            stateData.lockType = TallenorLockType.Non;
        }
        buttonStateControl.InitState(stateData, dressStateModel);
        // When the state control releases the item, OnClick runs again and now takes the unlocked
        // path if IsLocked has turned false.
        buttonStateControl.OnReleased = () =>
        {
            OnClick();
        };
    }

    /// <summary>
    /// Public entry point that re-applies the lock state, for example after a purchase changes
    /// IsPurchased.
    /// </summary>
    public void InitState()
    {
        InitLockStatus();
    }
}
