/*
 * Tab-like button for a rank category that swaps its icon between a normal and a focus sprite and
 * reports clicks to its owner.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class RankCategoryButton : TallenorUINormalButton
{
    public Action<RankCategoryButton> onButtonClick;
    
    [SerializeField]
    private Sprite m_NormalSprite;
    [SerializeField]
    private Sprite m_FocusSprite;
    
    [SerializeField]
    private Image m_Icon;
    
    public RankButtonCategory m_category;
    
    private bool isSelect;

    public void SetSelect(bool select)
    {
        isSelect = select;
        if (isSelect)
        {
            m_Icon.sprite = m_FocusSprite;
        }
        else
        {
            m_Icon.sprite = m_NormalSprite;
        }
    }
    
    protected override void OnClick()
    {
        base.OnClick();
        // onButtonClick must be assigned before the first click, because invoking it while null
        // throws NullReferenceException.
        onButtonClick.Invoke(this);
    }
}
