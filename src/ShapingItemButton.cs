/*
 * Builds one selectable item in the shaping list. Create instantiates the prefab, and InitInfo
 * stores the item's ShapingItemData, names the GameObject, fills its icons and passes lock data to
 * a child GameButtonStateControl. On a click the button first asks that control whether the item
 * is purchased. A locked item makes the control run Work and stops there, and an unlocked one
 * dispatches ShapingItemClickSignal with this button. When the control raises OnReleased, the
 * button plays a particle and a sound and then replays its own click, so InitInfo must run before
 * any click reaches it.
 */
using UnityEngine;
using DG.Tweening;
using ZenmeNia;
using UnityEngine.UI;
using Game;

public class ShapingItemButton : TallenorScrollDragButton
{
    [SerializeField]
    private Image[]             m_Icons;            //  物件圖示
    [SerializeField]
    private GameObject          m_Selected;         //  選取的框圖案     
    public TallenorLockType            m_LockType;
    /// <summary>
    /// Set only by InitInfo. Init, GetButtonStateData and the ShapingItemData property all read it,
    /// so they assume InitInfo has already run.
    /// </summary>
    protected ShapingItemData   m_ItemData;         //  定義此按鈕的資料
    GameRoleStateModel roleStateModel;
    GameButtonStateControl lockStateControl;
    [Inject]
    public ShapingItemClickSignal shapingItemClickSignal { get; set; }
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    public ShapingItemData ShapingItemData { get { return m_ItemData; } }

    protected override void Start()
    {
        base.Start();
    }

    protected override void RemoveListeners()
    {
        if (lockStateControl != null)
            lockStateControl.onTempUnlocked -= OnTempUnlocked;

        base.RemoveListeners();
    }

    /// <summary>
    /// 建立物件
    /// </summary>
    public static ShapingItemButton Create(string prefabsPath, Transform parent)
    {
        ShapingItemButton obj = TallenorLoad.Instantiate<ShapingItemButton>(prefabsPath, parent, TallenorLoad.TransStayOption.Non);
        return obj;
    }

    /// <summary>
    /// 載入資料
    /// </summary>
    public void InitInfo(ShapingItemData data)
    {
        m_ItemData = data;
        Init();
    }

    protected virtual void Init()
    {
        roleStateModel = TallenorRoot.GetInstance<GameRoleStateModel>();

        int index = m_ItemData.m_Index;
        // Eye and Mouth items are numbered in reverse for the object name. m_Index 1 gives 5 - 1 =
        // 4, so the name ends in _005.
        if (m_ItemData.Category == ShapingCategory.Eye || m_ItemData.Category == ShapingCategory.Mouth)
        {//Eye Mouth 為倒著計算
            index = 5 - m_ItemData.m_Index;
        }
        // The one-based, three-digit name doubles as the lock item id. For example, Face with
        // m_Index 2 becomes "Face_003". GetButtonStateData reads this name, so it has to be set
        // before InitLockStatus runs.
        name = string.Format(m_ItemData.Category.ToString() + "_{0:D3}",index+1);

        // Each icon takes the path at the same position, so m_IconPaths needs at least as many
        // entries as m_Icons.
        for (int i = 0; i < m_Icons.Length; i++)
        {
            TallenorSprite.SetSprite(m_Icons[i], m_ItemData.m_IconPaths[i],false);
            m_Icons[i].SetNativeSize();
        }

        InitLockStatus();
    }

    TallenorLockableItemData GetButtonStateData()
    {
        TallenorLockableItemData tData = new TallenorLockableItemData();
        // The item id is the GameObject name that Init has just assigned.
        tData.itemId = name;
        tData.storeProductId = TallenorStoreID.AllItems;
        int index=0;

        tData.price = 0;
        if(m_ItemData.Category == ShapingCategory.Mouth || m_ItemData.Category == ShapingCategory.Eye)
        {
            index = (5-m_ItemData.m_Index) % 3;
        }
        else if (m_ItemData.Category == ShapingCategory.Skin)
        {
            index = 0;//顏色免費
        }
        else
        {
            index = m_ItemData.m_Index % 3;
        }

        //如果目前正在使用的 , 就先顯示為開啟狀態
        if(m_ItemData.Category == ShapingCategory.Mouth && gameGlobalData.curRoleInfos.mouthsize == m_ItemData.m_Index)
        {
            index = 0;
        }
        if(m_ItemData.Category == ShapingCategory.Eye && gameGlobalData.curRoleInfos.eyesize == m_ItemData.m_Index)
        {
            index = 0;
        }
        if (m_ItemData.Category == ShapingCategory.Face && gameGlobalData.curRoleInfos.facesize == m_ItemData.m_Index)
        {
            index = 0;
        }
        if(m_ItemData.Category == ShapingCategory.Nose&& gameGlobalData.curRoleInfos.nosesie == m_ItemData.m_Index)
        {
            index = 0;
        }
      
        // The lock type handed to the control is Non, and the public m_LockType keeps a copy of
        // that value.
        tData.lockType = TallenorLockType.Non;

        // The analytics key joins the current scene's Flurry name and the item id with an
        // underscore.
        tData.flurryKey =  $"{gameGlobalData.CurSceneID.GetFlurrySceneName()}_{tData.itemId}";

        m_LockType = tData.lockType;
        return tData;
    }

    protected override void OnClick()
    {
        base.OnClick();
        // For an unpurchased item, ItemIsLocked has already asked the lock control to handle it,
        // so a locked click ends here without sending the signal.
        if(ItemIsLocked())
        {
            return;
        }
        shapingItemClickSignal.Dispatch(this);
    }

    /// <summary>
    /// 開啟物件框
    /// </summary>
    public void SetSelected()
    {
        if (m_Selected == null) { return; }

        m_Selected.gameObject.SetActive(true);
    }
    public void SetUnselected()
    {
        if (m_Selected == null) { return; }

        m_Selected.gameObject.SetActive(false);
    }

  
    [Inject]
    public TallenorDressStateModel dressStateModel{get;set;}
         
    void InitLockStatus()
    {

        // Searches this object and its children. Without a control, the error is logged and later
        // clicks are treated as unlocked.
        lockStateControl = GetComponentInChildren<GameButtonStateControl>();
        if (lockStateControl == null)
        {
            Debug.LogError("There is no TallenorLockableStateControl !!! ");
            return;
        }
        lockStateControl.InitState(GetButtonStateData(),dressStateModel);
        // Once the control releases the item, OnTempUnlocked replays the click.
        lockStateControl.OnReleased += OnTempUnlocked;

    }

    bool ItemIsLocked()
    {
        if (lockStateControl == null)
        {
            Debug.LogError("There is no TallenorLockableStateControl !!! ");
            return false;
        }
        // For an unpurchased item, Work is called on the control and the item reports as locked.
        if (lockStateControl != null && !lockStateControl.IsPurchased)
        {
            lockStateControl.Work();
            return true;
        }

        return false;
    }
    void OnTempUnlocked()
    {
        GameObject itme = Resources.Load<GameObject>("particle_getfree");
        itme = Instantiate(itme);
        itme.transform.SetParent(transform);
        itme.transform.localPosition = Vector3.zero;
        // The particle sits at the button's centre with a fixed 130 by 100 scale, and it is
        // destroyed two seconds later.
        itme.transform.localScale = new Vector3(130, 100, 1);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15);
        Destroy(itme,2);
        // OnClick checks the lock again and dispatches the signal only if the control now reports
        // the item as purchased.
        OnClick();
    }
}
