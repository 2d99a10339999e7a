/*
 * A scrollable, draggable button for one contest item. Create loads the prefab under the parent,
 * then InitInfo stores the category and index and sets the icon sprite from them. A click either
 * starts the lock workflow or passes the button to onItemClick. Locking applies only after
 * SetLockState, which finds the child state control, builds the lock data and routes its release
 * back into OnClick.
 */
using ZenmeNia;
using Game;
using m21.touchmanga.moonclient;
using UnityEngine;
using UnityEngine.UI;

public class ContestItemButton : TallenorScrollDragButton
{
    [SerializeField] private Image m_Icon;
    [SerializeField] private GameObject m_Selected;

    
    public ContestCategory m_Category;

    public int m_index;

    private GameButtonStateControl m_StateControl;

    public string flurryKey;

    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

    public static ContestItemButton Create(ContestCategory category, int index, Transform parent)
    {
        var path = "button/ContestItemButton";
        ContestItemButton itemBtn = TallenorLoad.InstantiateOrCreate<ContestItemButton>(path, parent, TallenorLoad.TransStayOption.Non);
        itemBtn.InitInfo(category, index);
        return itemBtn;
    }

    protected void InitInfo(ContestCategory category, int index)
    {
        // Init runs before the category and index are assigned, so an override sees their
        // defaults.
        Init();

        Selected = false;
        m_Category = category;
        m_index = index;
        TallenorSprite.SetSprite(m_Icon, category.GetItemSpritePath(index), true);
    }

    protected override void Start()
    {
        base.Start();
    }

    public bool Selected
    {
        set
        {
            if (value)
            {
                m_Selected.SetActive(true);
            }
            else
            {
                m_Selected.SetActive(false);
            }
        }
    }

    protected virtual void Init()
    {
    }



    protected override void OnClick()
    {
        // With no state control, or when it is not locked, the click goes through; a locked button
        // only starts the state control's workflow.
        if (m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.Work();
            return;
        }

        base.OnClick();

        onItemClick.Invoke(this);
    }

    /// <summary>
    /// The empty default handler lets OnClick invoke this with no subscriber.
    /// </summary>
    public System.Action<ContestItemButton> onItemClick = (t) => { };

    protected override void OnStartDarg()
    {
        base.OnStartDarg();
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
    }

    public void SetLockState(ZenmeNia.TallenorLockType lockType, string key)
    {
        if (m_StateControl == null)
        {
            m_StateControl = GetComponentInChildren<GameButtonStateControl>();
        }

        TallenorLockableItemData itemData = new TallenorLockableItemData();
        itemData.itemId = name;
        itemData.storeProductId = TallenorStoreID.UnlimitedTickets;
        itemData.price = 0;
        itemData.lockType = lockType;
        // The key joins scene name, category and index with underscores, so index 3 gives a key
        // ending in "_3".
        itemData.flurryKey = string.Format("{0}_{1}_{2}", GameFlurry.GetSceneFlurryName(globalData.CurSceneID), m_Category.ToString(), m_index);

        m_StateControl.InitState(itemData, dressStateModel);
        // A release re-runs OnClick, which checks IsLocked again before notifying listeners.
        m_StateControl.OnReleased = OnClick;
    }
}
