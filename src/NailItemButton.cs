/*
 * Base for the nail item buttons. Create loads a prefab by category, or the fixed clear-button
 * prefab, and InitInfo stores the data and runs the virtual Init, which sets up the lock state.
 * SetControl must supply the guide, role and nail controls before any drag, because the drag hooks
 * use them. Drag callbacks from the scroll-drag base are routed to OnItemDragStart, OnItemDragMove
 * and OnItemDragEnd for subclasses. This class handles the category-wide work start and finish
 * signals and the guide visibility.
 */
using System;
using UnityEngine;
using ZenmeNia;
using UnityEngine.EventSystems;
using Game;

public class NailItemButton : TallenorScrollDragButton
{
    public NailItemData Data {
        get {
            return m_Data;
        }
    }

    public static NailItemButton Create(NailItemData _data , Transform parent){
        var prefabsPath = _data.category.GetItemButtonPrefabsName();
        var result = TallenorLoad.Instantiate<NailItemButton>(prefabsPath, parent);
        result.InitInfo(_data);

        return result;
    }

    public static NailItemButton CreateClearButton(NailItemData _data , Transform parent){
        var result = TallenorLoad.Instantiate<NailItemButton>("UI/button/NailClearButton", parent);
        result.InitInfo(_data);

        return result;
    }

    protected NailItemData m_Data;
    protected NailColliderControl m_ColliderControl;
    protected NailGuideControl m_GuideContorl;
    protected TallenorRoleEntity m_Character;
    protected CCNailControl m_NailControl;
    protected bool m_IsUsed;

    /// <summary>
    /// Both delegates start as empty lambdas, so they can be invoked without null checks when
    /// nobody has subscribed.
    /// </summary>
    public System.Action<NailItemButton> onItemFinished = new Action<NailItemButton>(t => { });
    public System.Action<NailCategory,bool> onItemWork = new Action<NailCategory,bool>( (NailCategory a , bool b) => { });
    public string m_FlurryKey;
    protected GameButtonStateControl m_ButtonState;
    protected void InitInfo(NailItemData _data)
    {
        m_Data = _data;

        // Init runs after m_Data is set, so subclass overrides can read it.
        Init();
    }

    public void SetControl( NailGuideControl guideControl,TallenorRoleEntity role,CCNailControl nailControl) {
        m_ColliderControl = nailControl.ColliderControl;

        m_GuideContorl = guideControl;
        m_Character = role;
        m_NailControl = nailControl;
    }

    protected override void Start() {
        base.Start();

    }

    [Inject]
    public TallenorDressStateModel StateModel {
        get;
        set;
    }

    private void InitButtonState(){

        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();

        var lockData = new TallenorLockableItemData();

        lockData.itemId= m_Data.key;
        lockData.price= 0;
        lockData.storeProductId= TallenorStoreID.AllItems;


		// Lock type cycles every three sort indices: 1 gives Non, 2 gives RV, 3 gives IAP and 4
		// gives Non again. The C# remainder keeps its sign, so 0 gives -1 and falls to IAP.
		switch ((m_Data.sort_index - 1) % 3)
		{
			case 0:
				lockData.lockType = TallenorLockType.Non;
				break;

			case 1:
				lockData.lockType = TallenorLockType.RV;
				break;

			default:
				lockData.lockType = TallenorLockType.IAP;
				break;
		}

        this.lockData = lockData;

        // The state control is optional here; without one, OnClick does nothing extra.
        if(m_ButtonState!=null)
        {
            m_ButtonState.InitState(lockData,StateModel);
        }
    }

    TallenorLockableItemData lockData;
    protected virtual void Init() {
        InitButtonState();
    }

    protected override void OnClick() {
        base.OnClick();

        if(m_ButtonState!=null&&!m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();
        }
    }

	protected override void OnStartDarg() {
        base.OnStartDarg();
        OnItemDragStart();
    }

    [Inject]
    public GameGlobalData globalData {
        get;
        set;
    }

    private void onWork(){
        if(lockData.lockType == TallenorLockType.RV){
            // Called on each accepted drag move; only RV-locked items set the flag.
            globalData.styleRvUse[0] = true;
        }
    }

	protected override void OnCCDragMove(PointerEventData eventData) {
        base.OnCCDragMove(eventData);

        // Moves of any type other than the default drag type are left to the base class and skip
        // the item work.
        if(m_DefaultDragType!=CurMoveType)
        {
            return;
        }

        OnItemDragMove();
        onWork();
	}

    protected override void OnCCDragEnd(PointerEventData eventData) {
        base.OnCCDragEnd(eventData);

        m_GuideContorl.HideGuide(m_Data.category);

       

        // m_IsUsed is reset on drag start and set by subclasses when they change a nail, so
        // onItemFinished fires only for drags that did something.
        if(m_IsUsed) {
            onItemFinished(this);
        }

		// Bracelets and other unlisted categories get no work-end signal; they never received a
		// work-start signal either, only the guide.
		switch (m_Data.category) {
            case NailCategory.Shape:
            case NailCategory.Polish:
            case NailCategory.Pattern:
            case NailCategory.Ring:
            case NailCategory.Sticker:
            case NailCategory.Rhinestone:
                onItemWork(m_Data.category , false);
                break;
        }
        OnItemDragEnd();
    }

    protected virtual void OnItemDragStart() {
        m_GuideContorl.Stop();
        m_IsUsed = false;

		switch (m_Data.category)
		{
			case NailCategory.Shape:
			case NailCategory.Polish:
			case NailCategory.Pattern:
			case NailCategory.Ring:
			case NailCategory.Sticker:
			case NailCategory.Rhinestone:
				onItemWork(m_Data.category , true);
				break;

			// Categories without a work signal show their guide instead, which OnCCDragEnd hides
			// again.
			default:
				m_GuideContorl.ShowGuide(m_Data.category);
				break;
		}
    }

    protected virtual void OnItemDragMove() {

    }

    protected virtual void OnItemDragEnd() {

    }
}
