/*
 * A category tab in the shaping screen. Create instantiates the prefab under a parent and fills it
 * from a ShapingCategoryData. Every button listens on one shared click signal, so when one button
 * dispatches a click, each button compares categories and switches between its normal and focused
 * sprites. A selected button ignores touches and clicks, so only unselected tabs dispatch.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

#region 形体分类按钮
public class ShapingCategoryButton : TallenorScrollDragButton
{
    private const string DefaultShapingCategoryPath = "perfabs/Shaping_Category";
    private ShapingCategoryData m_CategoryData;
    private bool m_IsSelect;

    [SerializeField]
    private Image m_CategoryIcon;
    [SerializeField]
    private Image m_CategoryBG;

    [Inject]
    public ShapingCategoryClickSignal shapingCategoryBtnClick { get; set; }
    protected override void AddListeners()
    {
        base.AddListeners();
        // Paired with the removal in RemoveListeners.
        shapingCategoryBtnClick.AddListener(OnShapingCategoryBtnClick);
    }
    protected override void RemoveListeners()
    {
        shapingCategoryBtnClick.RemoveListener(OnShapingCategoryBtnClick);
        base.RemoveListeners();
    }
    public static ShapingCategoryButton Create(ShapingCategoryData data, Transform parent)
    {
        ShapingCategoryButton btn = TallenorLoad.Instantiate<ShapingCategoryButton>(DefaultShapingCategoryPath, parent, TallenorLoad.TransStayOption.Non);
        btn.InitInfo(data);
        return btn;
    }
    void InitInfo(ShapingCategoryData data)
    {
        m_CategoryData = data;
        // Names the GameObject after the category.
        this.name = m_CategoryData.Category.ToString();
        TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath,true);
        // m_IsSelect is still false at this point, so a new button starts with the normal sprites.
        ChangeStatus();
    }

    public ShapingCategoryData CategoryData
    {
        get { return m_CategoryData; }
    }

    void OnShapingCategoryBtnClick(ShapingCategoryButton pBtn)
    {
        // Compares by category rather than by instance, so any button with the clicked category
        // becomes selected and every other button reverts to normal.
        if (pBtn.CategoryData.Category == this.CategoryData.Category)
        {
            m_IsSelect = true;
        }
        else
        {
            m_IsSelect = false;
        }
        ChangeStatus();
    }
    void ChangeStatus()
    {
        if (m_IsSelect)
        {
            TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconSelectedPath,true);
            TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_item_focus",true);
        }
        else
        {
            TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath,true);
            TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_item_normal",true);
        }
    }

    protected override bool IsTouchEnabled
    {
        get
        {
            // Touch is off during a drag and while the button is selected.
            if (m_InDrag|| m_IsSelect)
            {
                return false;
            }
            return base.IsTouchEnabled;
        }
    }
    protected override void OnClick()
    {
        if (m_IsSelect)
        {
            return;
        }
        shapingCategoryBtnClick.Dispatch(this);
    }

    public void ClearButtonState()
    {
        var StateButton = GetComponentInChildren<GameButtonStateControl>();
        if(StateButton!=null)
        StateButton.gameObject.SetActive(false);
    }
}
#endregion
