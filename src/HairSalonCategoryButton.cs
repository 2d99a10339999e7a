/*
 * A category tab in the hair salon menu that swaps its background and icon sprites between a
 * selected and an unselected look, and can sit behind a child lock control. Only the HairColor and
 * HairColorAuto categories get a lock. For them, InitLockState builds the lock data and sends the
 * control's release back to OnClick. A click goes to the lock control while the item is
 * unpurchased; otherwise it raises onCategoryClick. A selected tab ignores touch.
 */
using ZenmeNia;
using Game;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonCategoryButton : TallenorUINormalButton
{
    [SerializeField]
    private Sprite m_Selected;

    [SerializeField]
    private Sprite m_UnSelected;

    [SerializeField]
    private Image m_icon;

    [SerializeField]
    private Sprite m_iconSelected;

    [SerializeField]
    private Sprite m_iconUnSelected;

    public HairsalonCategory category;

    /// <summary>
    /// Defaults to an empty delegate, so OnClick can invoke it with no null check when no listener
    /// is set.
    /// </summary>
    public System.Action<HairSalonCategoryButton> onCategoryClick = delegate (HairSalonCategoryButton t)
    {
    };   

    [Inject]
    public NailStateModel nailStateModel { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }

    private Image m_Background;
    /// <summary>
    /// Fetches the Image on this GameObject on first use and caches it for later sprite swaps.
    /// </summary>
    protected Image background
    {
        get
        {
            if (m_Background == null)
            {
                m_Background = GetComponent<Image>();
            }
            return m_Background;
        }
    }

    public bool InSelected;

    /// <summary>
    /// A selected tab refuses touch; an unselected one defers to the base class.
    /// </summary>
    protected override bool IsTouchEnabled
    {
        get
        {
            if (InSelected)
            {
                return false;
            }
            return base.IsTouchEnabled;
        }
    }

    protected GameButtonStateControl m_ButtonState;
    public void InitLock()
    {
        bool isNeedLock = category == HairsalonCategory.HairColor
            || category == HairsalonCategory.HairColorAuto;
        InitLockState(isNeedLock);
    }

    /// <summary>
    /// When InitLockState cleared m_ButtonState, or found no child control, every click goes
    /// straight to onCategoryClick.
    /// </summary>
    protected override void OnClick()
    {
        if(m_ButtonState!=null && !m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();
        }
        else
        {
            onCategoryClick(this);
        }
    }
    
    public void SetSelected()
    {
        background.sprite = m_Selected;
        m_icon.sprite = m_iconSelected;
        InSelected = true;
    }

    public void SetUnSeclected()
    {
        background.sprite = m_UnSelected;
        m_icon.sprite = m_iconUnSelected;
        InSelected = false;
    }

    
    /// <summary>
    /// Call this after category is set and injection is done, because globalData feeds the flurry
    /// key. With needLock false the control is hidden and the field is nulled, so OnClick stops
    /// consulting it.
    /// </summary>
    public void InitLockState(bool needLock)
    {
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }

        var record = TallenorRoot.GetInstance<TallenorGlobalRecordModel>();

        if (needLock)
        {
            TallenorLockableItemData lid = new TallenorLockableItemData();
            // The item id is the enum name, so HairColor gives "HairColor" and a flurry key of the
            // scene name plus "_HairColor".
            lid.itemId = category.ToString();
            lid.storeProductId = TallenorStoreID.AllItems;
            lid.price = 0;
            lid.lockType = TallenorLockType.RV;

            string key = lid.itemId;

            lid.flurryKey = string.Format("{0}_{1}", GameFlurry.GetSceneFlurryName(globalData.CurSceneID), key);
            m_ButtonState.InitState(lid, nailStateModel);
            // Releasing on the lock overlay re-enters OnClick, so the purchase check runs the same
            // way as a direct click.
            m_ButtonState.OnReleased = OnClick;
        }
        else
        {
            m_ButtonState.gameObject.SetActive(false);
            m_ButtonState = null;
        }
    }

    /// <summary>
    /// Unlike InitLockState, this leaves m_ButtonState as it is, so OnClick still checks the hidden
    /// control's purchase state.
    /// </summary>
    public void ClearButtonState()
    {
        GameButtonStateControl bs = GetComponentInChildren<GameButtonStateControl>();
        if(bs != null)
        {
            bs.gameObject.SetActive(false);
        }
    }
}
