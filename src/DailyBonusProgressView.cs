/*
 * Shows one day slot of the daily bonus strip and takes its day number from its position among its
 * siblings. It listens to two signals on the shared DailyBonusData instance. The init signal marks
 * the slot as collected, current or upcoming. The update signal plays a claim animation only on
 * the slot whose day matches. A click sends the slot's day through the click signal, and the
 * reward icon comes from the record model's reward list at index day minus one.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class DailyBonusProgressView : TallenorUINormalButton
{
    [SerializeField] private Image haveCompletePanel;
    [SerializeField] private Image ActivePanel;

    [SerializeField] private Text textTitle;
    [SerializeField] private int DayIndex;
    [SerializeField] private GameObject completeSymbol;

    public GameObject selectUi;
    public Image contentImage;

    private DailyBonusData bonusData { get { return DailyBonusData.Instance; } }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }


    protected override void OnRegister()
    {
        // Sibling index is zero-based, so the first child becomes day 1; reordering the children
        // changes which reward each slot shows.
        DayIndex = transform.GetSiblingIndex() + 1;
        bonusData.initBonusBtnsSignal.AddListener(initUI);
        bonusData.updateBonusBtnSignal.AddListener(ShowCompleteAnim);

        var textContent = GameLocalization.Get("txt_dailybonus_day");
        // The localized title holds an XXX placeholder, which is replaced by this slot's day
        // number.
        textTitle.text = textContent.Replace("XXX", DayIndex.ToString());

        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
        bonusData.initBonusBtnsSignal.RemoveListener(initUI);
        bonusData.updateBonusBtnSignal.RemoveListener(ShowCompleteAnim);
    }

    void initUI(int curDay, bool TodayIsAvail)
    {
        // Every indicator is reset and clicking is disabled first, so each call sets the whole
        // state and keeps nothing from earlier calls.
        GetComponent<Image>().raycastTarget = false;

        haveCompletePanel.gameObject.SetActive(false);
        ActivePanel.gameObject.SetActive(false);
        completeSymbol.SetActive(false);
        selectUi.SetActive(false);

        if (DayIndex == curDay)
        {
            // The current day is clickable only while today's gift is still available; otherwise
            // all of its panels stay hidden.
            if (TodayIsAvail)
            {
                ActivePanel.gameObject.SetActive(true);
                GetComponent<Image>().raycastTarget = true;
            }
        }
        else if (DayIndex > curDay)
        {
            // Later days show the active panel but stay non-clickable, because raycastTarget is
            // still false from the reset.
            ActivePanel.gameObject.SetActive(true);
        }
        else if (DayIndex < curDay)
        {
            haveCompletePanel.gameObject.SetActive(true);
            completeSymbol.SetActive(true);
            InitContentUi();
        }
    }

    /// <summary>
    /// Every slot receives each update, but only the slot whose day equals curDay reacts.
    /// </summary>
    void ShowCompleteAnim(int curDay)
    {
        if (DayIndex != curDay)
        {
            return;
        }
        GetComponent<Image>().raycastTarget = false;
        selectUi.SetActive(true);
        InitContentUi();
        completeSymbol.SetActive(true);
        haveCompletePanel.gameObject.SetActive(true);
        ActivePanel.gameObject.SetActive(false);
        var target = completeSymbol.GetComponent<Image>();
        // The symbol starts transparent at twice its size, then tweens to white and to normal
        // scale over 0.3 seconds.
        target.color = Color.clear;
        LeanTween.color(completeSymbol.GetComponent<RectTransform>(), Color.white, 0.3f);
        completeSymbol.transform.localScale = Vector3.one * 2;
        LeanTween.scale(completeSymbol, Vector3.one, 0.3f);

        var bonusEffect = TallenorLoad.Instantiate("particle_small_gifteffect", transform, TallenorLoad.TransStayOption.Non);
        bonusEffect.GetComponent<ParticleSystem>().Play(true);
    }

    protected override void OnClick()
    {
       base.OnClick();
       bonusData.clickBonusBtnSignal.Dispatch(DayIndex);
    }

    void InitContentUi()
    {
        // Does nothing when the list has fewer entries than this day, e.g. day 7 with six entries.
        if (recordStateModel.dailyRewardItemList.Count < DayIndex)
        {
            return;
        }

        var dailyData  = recordStateModel.dailyRewardItemList[DayIndex - 1];
        // Scale and children are reset because the Makeup case shrinks the image and the XP case
        // adds a child, so repeated calls would otherwise stack.
        contentImage.transform.localScale = Vector3.one;
        contentImage.transform.RemoveAllChildren();

        switch (dailyData.type)
        {
            case DailyRewardType.Dress:
                contentImage.enabled = true;
                var assetController = TallenorRoot.GetInstance<TallenorAssetControl>();
                var itemHolder = assetController.ConfigHolder.GetItemHolder(dailyData.itemId);
                itemHolder.LoadIconImage(contentImage, true);
            break;

            case DailyRewardType.Makeup:
                contentImage.enabled = true;
                // Makeup loads a sprite from a path stored in the reward and shows it at 70% of
                // its native size.
                contentImage.sprite = Resources.Load<Sprite>(dailyData.itemIcon);
                contentImage.SetNativeSize();
                contentImage.transform.localScale = Vector3.one * 0.7f;
            break;

            case DailyRewardType.XP:
                // XP hides the image and instantiates a prefab whose text shows the reward count.
                contentImage.enabled = false;
                var xpGo = TallenorLoad.Instantiate("DailyBonusXpPrefab", contentImage.transform, TallenorLoad.TransStayOption.Non);
                xpGo.transform.Find("XpCountText").GetComponentInChildren<Text>().text = dailyData.count.ToString();
            break;

            case DailyRewardType.Ticket:
                contentImage.sprite = Resources.Load<Sprite>("daily_Bonus_ticket");
                contentImage.SetNativeSize();
            break;
        }
    }
}
