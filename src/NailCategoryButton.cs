/*
 * Category tab button for a scrolling list. Create instantiates the prefab under a parent and sets
 * its name, normal and selected icons and background from the given NailCategory. The Selected
 * setter then swaps which icon is visible and which background sprite is used, and clicks are
 * forwarded to onCategoryClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using ZenmeNia;

public class NailCategoryButton : TallenorScrollDragButton {

    #region [ Fields ]

    private NailCategory m_Category;

    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private Image m_IconSelected;
    [SerializeField]
    private Image m_Bg;

    [SerializeField]
    private Sprite m_BgSprite;
    [SerializeField]
    private Sprite m_BgSpriteSelected;

    public string flurryKey;

    /// <summary>
    /// This starts as an empty handler, so OnClick can invoke it even when nothing has been
    /// assigned.
    /// </summary>
    public Action<NailCategoryButton> onCategoryClick = (t) => { };
    #endregion

    #region [ Properties / Indexers ]
    
    public NailCategory category {
        get {
            return m_Category;
        }
    }

    #endregion
    
    #region [ Create ]

    public static NailCategoryButton Create(NailCategory category, Transform parent) {
        NailCategoryButton btn = TallenorLoad.Instantiate<NailCategoryButton> ("UI/button/NailCategoryButton", parent, TallenorLoad.TransStayOption.Non);
        btn.InitInfo (category);
        return btn;
    }

    /// <summary>
    /// The initial state hides the selected icon and uses the plain background, the same state the
    /// Selected setter produces for false.
    /// </summary>
    private void InitInfo (NailCategory category) {
        m_Category = category;

        this.name = m_Category.GetName ();

        //Icon
        TallenorSprite.SetSprite (m_Icon, m_Category.GetCategorySpritePath (false), true);
        TallenorSprite.SetSprite (m_IconSelected, m_Category.GetCategorySpritePath (true), true);
        m_IconSelected.gameObject.SetActive (false);
        // Bg
        m_Bg.sprite = m_BgSprite;
    }

    #endregion

    #region [ Set / Get ]

    /// <summary>
    /// This property is write-only, and the current state is not stored, so setting the same value
    /// again just reapplies the same icon and background.
    /// </summary>
    public bool Selected {
        set {
            if (value) {
                m_Icon.gameObject.SetActive (false);
                m_IconSelected.gameObject.SetActive (true);
                m_Bg.sprite = m_BgSpriteSelected;
            } else {
                m_Icon.gameObject.SetActive (true);
                m_IconSelected.gameObject.SetActive (false);
                m_Bg.sprite = m_BgSprite;
            }
        }
    }

    #endregion

    #region [ Event Handler ]

    protected override void OnClick () {
        base.OnClick ();

        onCategoryClick (this);
    }

    #endregion

    #region [ Public Methods ]

    /// <summary>
    /// GetComponentInChildren also searches this object itself and returns only the first match, so
    /// at most one state control is hidden.
    /// </summary>
    public void ClearButtonState () {
        GameButtonStateControl btnState = GetComponentInChildren<GameButtonStateControl> ();
        if (btnState != null) {
            btnState.gameObject.SetActive (false);
        }
    }

    #endregion
}
