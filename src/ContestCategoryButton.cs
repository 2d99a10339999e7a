/*
 * Create loads or builds the tab under a parent for one category and starts it unselected; the
 * Selected setter then shows the highlight object and swaps the icon sprite to match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// Category tab of the contest stage design bar; a click is reported through onCategoryClick.
/// </summary>
public class ContestCategoryButton : TallenorUINormalButton
{
    [SerializeField] private Image m_Icon;
    [SerializeField] private GameObject m_Selected;

    public ContestCategory category;

    public string flurryKey;

    /// <summary>
    /// Starts as an empty delegate, so OnClick needs no null check before a listener is set.
    /// </summary>
    public Action<ContestCategoryButton> onCategoryClick = delegate (ContestCategoryButton t) { };

    public static ContestCategoryButton Create(ContestCategory category, Transform parent)
    {
        var button = TallenorLoad.InstantiateOrCreate<ContestCategoryButton>("button/ContestCategoryButton", parent, TallenorLoad.TransStayOption.Non);
        // Category is set first because the Selected setter picks the icon from it.
        button.category = category;
        button.Selected = false;
        return button;
    }

    public bool Selected
    {
        set
        {
            if (m_Selected != null)
            {
                m_Selected.SetActive(value);
            }
            if (m_Icon != null)
            {
                TallenorSprite.SetSprite(m_Icon, category.GetCategorySpritePath(value), true);
            }
        }
    }

    protected override void OnClick()
    {
        onCategoryClick(this);
    }

    public void ClearButtonState()
    {
        // Hides the first GameButtonStateControl found below, if any; the button itself stays.
        GameButtonStateControl bs = GetComponentInChildren<GameButtonStateControl>();
        if (bs != null)
        {
            bs.gameObject.SetActive(false);
        }
    }
}
