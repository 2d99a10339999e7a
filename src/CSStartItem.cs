/*
 * Start-screen cover choice that reports itself, with its coverIndex, through onPhotoClick and can
 * slide back into its resting place.
 */
using UnityEngine;

public class CSStartItem : ZenmeNia.TallenorUINormalButton
{
    [SerializeField]
    private int coverIndex;

    public int PhotoIndex { get { return coverIndex; } }

    public System.Action <CSStartItem> onPhotoClick = new System.Action <CSStartItem>(t => {}) ;

    public GameObject selectImage;

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnClick()
    {
        GetComponentInChildren<ParticleSystem>().Play();
        onPhotoClick(this);

        selectImage.SetActive(true);
    }
    private Vector3 m_StartPositon;
    /// <summary>
    /// Must run before Show, because Show tweens back to the position recorded here; the item is
    /// then moved to local Y 768.
    /// </summary>
    public void InitPosition()
    {
        m_StartPositon = transform.localPosition;
        transform.SetLocal_Y(768);
    }

    public void Show()
    {
        // Returns to the recorded position over 0.8 seconds with an overshooting ease.
        CCAction.MoveLocal(gameObject, m_StartPositon, 0.8f, LeanTweenType.easeOutBack);
    }
}
