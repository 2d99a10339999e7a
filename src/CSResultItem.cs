using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button for one result photo; it forwards clicks through onPhotoClick and toggles between a
/// selected state and a clickable state.
/// </summary>
public class CSResultItem : ZenmeNia.TallenorUINormalButton
{
    [SerializeField]
    private CoverPhotoID m_PhotoID;

    [SerializeField]
    private GameObject m_Selected;

    [SerializeField]
    private Image m_Photo;

    [SerializeField]
    private ZenmeNia.TallenorUINormalButton scalePanel;

    public CoverPhotoID PhotoID { get { return m_PhotoID; } }

    /// <summary>
    /// Defaults to a no-op, so OnClick can invoke it when no one has subscribed.
    /// </summary>
    public System.Action<CSResultItem> onPhotoClick = new System.Action <CSResultItem>(t => {}) ;

    public void SetSprite(Sprite _sprite)
    {
        m_Photo.sprite = _sprite;
    }

    protected override void Awake()
    {
        base.Awake();
        scalePanel.enabled = false;
    }

    protected override void OnClick()
    {
        base.OnClick();
        onPhotoClick(this);
    }

    /// <summary>
    /// Selecting enables the scale panel, disables this button and shows the marker, so a selected
    /// item no longer handles its own clicks.
    /// </summary>
    public void SetSelected(bool enable)
    {
        scalePanel.enabled = enable;
        this.enabled = !enable;

        m_Selected.SetActive(enable);
    }

    public void SetAbleClick(bool enable)
    {
        scalePanel.enabled = enable;
        this.enabled = enable;
    }
}
