/*
 * Popup offering contest tickets: RequestRV logs an analytics click, asks for a rewarded ad and
 * closes, while RequestMiniStore only closes. Every close reports "Close" to the store click
 * signal.
 */
using UnityEngine;
using UnityEngine.UI;

using Game;
using ZenmeNia;
using TabTale;

public class GameRequestTicketsPopup : TallenorGenericPopupBase
{
    [SerializeField]
    GameObject m_RVbutton;
    [SerializeField]
    GameObject m_GetNowButton;

    [Inject]
    public RequestRewardedAdsSignal requestRewardAdsSignal { get;set; }

    [Inject]
    public ContestStepControlSignal stepSignal { get; set; }
    [Inject]
    public ContestData contestData { get; set; }

    protected override void Start()
    {
        base.Start();
    }

    protected override void AddListeners ()
	{
		base.AddListeners ();		
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();		
	}

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        base.OnButtonClickWithButtonName(buttonName);
        if (buttonName == "RequestRV")
        {
            // The label embeds the dance type name, e.g. Challenge gives
            // BattleArena_ChallengeDancestyleRequestTickets.
            string danceNmae = string.Format("BattleArena_{0}DancestyleRequestTickets", contestData.danceType.ToString());
            TallenorFlurry.LogEvent("Video_Available_Clicked", "Available_Clicks", danceNmae);

            // The ad request carries a State element named rewardcontestticket with value 0; the
            // popup closes right after dispatching, without waiting for the ad.
            GameElementData element_data = new GameElementData(GameElementType.State, "rewardcontestticket", 0);
            requestRewardAdsSignal.Dispatch(element_data);
            CloseBtnClick();

        }
        else if (buttonName == "RequestMiniStore")
        {
            CloseBtnClick();
        }
    }

    [Inject]
    public StoreClickSignal storeClickSignal { get;set; }

    protected override void CloseBtnClick()
    {
        // Reported before the base close runs.
        storeClickSignal.Dispatch("Close");

        base.CloseBtnClick();
    }

}
