/*
 * List entry for choosing a country. Init shows a name and flag and keeps both for the click
 * listener, and SetSelect swaps the background between the normal and focus sprites.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class SelectCountryItemButton : ZenmeNia.TallenorUINormalButton
{
    [SerializeField]
    private Image m_BgImage;
    [SerializeField]
    private Text m_CountryText;
    [SerializeField]
    private Image m_FlagImage;

    [SerializeField]
    private Sprite m_Normal;
    [SerializeField]
    private Sprite m_Focus;

    [HideInInspector]
    public bool isSelect;

    [HideInInspector]
    public string CountryName = string.Empty;
    [HideInInspector]
    public string CountryIconName = string.Empty;

    public System.Action<SelectCountryItemButton> onButtonClick;
    protected override void OnClick()
    {
        base.OnClick();
        // onButtonClick must be assigned before any click, since it is invoked without a null
        // check.
        onButtonClick(this);
    }

    public void Init(string countryName, string countryIconPath)
    {
        m_CountryText.text = countryName;
        TallenorSprite.SetSprite(m_FlagImage, countryIconPath, false);
        CountryName = countryName;
        CountryIconName = countryIconPath;
    }

    public void SetSelect(bool select)
    {
        // Because unchanged state is skipped, a fresh item (isSelect false) keeps its editor-set
        // background on SetSelect(false).
        if (select == isSelect)
        {
            return;
        }

        isSelect = select;

        if (isSelect)
        {
            m_BgImage.sprite = m_Focus;
        }
        else
        {
            m_BgImage.sprite = m_Normal;
        }
    }
}
