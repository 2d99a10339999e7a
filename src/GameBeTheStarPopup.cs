/*
 * Shows a popup whose background and dancer image match the dance type stored as
 * LastShowDanceType, loading both sprites by name from Resources before the base popup starts;
 * closing it also dispatches a "Close" store click signal.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class GameBeTheStarPopup : TallenorGenericPopupBase
{
    [Inject]
	public StoreClickSignal			storeClickSignal 				{ get; set; }

    [SerializeField]
    private Image m_DanceBG;
    [SerializeField]
    private Image m_DanceTypeImg;

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    protected override void Start()
    {
        // Each known dance type sets the dancer image's local position, swaps both sprites and
        // resizes each image to its sprite's native size; any other value leaves the images as
        // they were set in the scene.
        switch (recordStateModel.LastShowDanceType)
        {
            case DanceType.Ballet:
                m_DanceTypeImg.transform.localPosition = new Vector3(316f, -26f, 0);
                m_DanceBG.sprite = Resources.Load<Sprite>("special_offer_ballet");
                m_DanceBG.SetNativeSize();
                m_DanceTypeImg.sprite = Resources.Load<Sprite>("girl_ballet");
                m_DanceTypeImg.SetNativeSize();
                break;
            case DanceType.Hiphop:
                m_DanceTypeImg.transform.localPosition = new Vector3(380f, -26f, 0);
                m_DanceBG.sprite = Resources.Load<Sprite>("special_offer_hiphop");
                m_DanceBG.SetNativeSize();
                m_DanceTypeImg.sprite = Resources.Load<Sprite>("girl_hiphop");
                m_DanceTypeImg.SetNativeSize();
                break;
            case DanceType.Jazz:
                m_DanceTypeImg.transform.localPosition = new Vector3(300f, -16f, 0);
                m_DanceBG.sprite = Resources.Load<Sprite>("special_offer_jazz");
                m_DanceBG.SetNativeSize();
                m_DanceTypeImg.sprite = Resources.Load<Sprite>("girl_jazz");
                m_DanceTypeImg.SetNativeSize();
                break;
            case DanceType.Latin:
                m_DanceTypeImg.transform.localPosition = new Vector3(240f, 6f, 0);
                m_DanceBG.sprite = Resources.Load<Sprite>("special_offer_latin");
                m_DanceBG.SetNativeSize();
                m_DanceTypeImg.sprite = Resources.Load<Sprite>("girl_latin");
                m_DanceTypeImg.SetNativeSize();
                break;
            default:
                break;
        }
        base.Start();
    }

    /// <summary>
    /// Dispatching "Close" before the base close lets listeners such as SpecialOfferManager log a
    /// close-button click, which it does only while its special offer popup is flagged as shown.
    /// </summary>
    override protected void CloseBtnClick()
    {
        storeClickSignal.Dispatch("Close");
        base.CloseBtnClick();
    }
}
