/*
 * Popup telling the player a dance type is not yet open. Init fills in the message, a successful
 * purchase closes it, and every close reports "Close" to the store click signal.
 */
using UnityEngine;
using UnityEngine.UI;

using TabTale;

using Game;
using Role;
using ZenmeNia;

public class GameRequestMovesPopup : TallenorGenericPopupBase
{
    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }
    [Inject]
    public ShapingRoleData shapingData { get; set; }
    [Inject]
    public ContestData contestData { get; set; }

    [Inject]
    public GameGLDData gldData {get;set;}

    [SerializeField]
    Transform roleParent;

    [SerializeField]
    Text contentText;

    [Inject]
    public IAPPurchaseDoneSignal m_PurchaseDoneSignal { get; set; }

    protected override void Init()
    {
        base.Init();

        // Challenge gets a fixed text; any other dance type writes its unlock year from the
        // episode plan into the "XXX" slot, so a year of 3 puts 3 where XXX was.
        if(contestData.danceType == DanceType.Challenge)
        {
            string tallenor_str = GameLocalization.Get("txt_battle_select_dance_Challenge");
            contentText.text = tallenor_str;
        }
        else
        {
            string tallenor_str = GameLocalization.Get("txt_battle_select_dance_semester");
            int year = gldData.m_EpisodePlanData.GetDanceTypeUnlockYear(contestData.danceType);

            contentText.text = tallenor_str.Replace("XXX" , year.ToString());
        }

    }

    protected override void AddListeners()
    {
        m_PurchaseDoneSignal.AddListener(OnPurchasedDone);
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_PurchaseDoneSignal.RemoveListener(OnPurchasedDone);
    }

    void OnPurchasedDone(PurchaseIAPResult result)
    {
        // Any result other than Success leaves the popup open.
        if (result.result != PurchaseResult.Success)
        {
            return;
        }
        CloseBtnClick();
    }

    [Inject]
    public StoreClickSignal storeClickSignal { get;set; }

    protected override void CloseBtnClick()
    {
        // The close is reported before the base class closes the popup, including closes triggered
        // by a purchase.
        storeClickSignal.Dispatch("Close");

        base.CloseBtnClick();
    }

}
