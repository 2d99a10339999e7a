/*
 * Shows the player's contest ticket count on a panel that is visible only during the SelectCamp
 * step. The label is filled on Start and again on every store update: it shows "99+" when
 * unlimited tickets were bought or the count is over 99, and the number otherwise. A successful
 * rewarded ad during SelectCamp adds one ticket and writes the new count straight to the label.
 * Listeners added in AddListeners are removed in RemoveListeners, which calls its base last.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using Game;

public class ContestDesignDanceTypeControl : GameView
{

    [SerializeField] private GameObject m_MainPanel;
    [SerializeField] private Text m_TicketText;

    [Inject]    public ContestStepControlSignal stepSignal { get; set; }
    [Inject]    public GameRecordStateModel recordStateModel { get; set; }
    [Inject]    public RewardedAdResultSignal rewardAdResultSignal { get; set; }
    [Inject]    public TallenorUIButtonClickSignal buttonSignal { get; set; }
    [Inject]    public GameGlobalData globalData { get; set; }
    [Inject]    public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }
    [Inject]    public ContestData contestData { get; set; }

    protected override void Start()
    {
        base.Start();
        InitTickets();
    }

    private void InitTickets()
    {
        // Either condition gives the capped label. For example, 150 tickets shows "99+", while
        // exactly 99 shows "99".
        if (globalData.IsPurchased(TallenorStoreID.UnlimitedTickets) || recordStateModel.ContestTickets > 99)
        {
            m_TicketText.text = "99+";
        }
        else
        {
            m_TicketText.text = recordStateModel.ContestTickets.ToString();
        }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        stepSignal.AddListener(ContstStepCommond);
        rewardAdResultSignal.AddListener(RewardResultEvent);
        buttonSignal.AddListener(ReceiveButton);
        storeUpdateSignal.AddListener(InitTickets);
    }

    protected override void RemoveListeners()
    {
        stepSignal.RemoveListener(ContstStepCommond);
        rewardAdResultSignal.RemoveListener(RewardResultEvent);
        buttonSignal.RemoveListener(ReceiveButton);
        storeUpdateSignal.RemoveListener(InitTickets);
        base.RemoveListeners();
    }

    private void ContstStepCommond(ContestStep step)
    {
        // Every step other than SelectCamp hides the panel, so it is visible for that one step
        // only.
        if (step == ContestStep.SelectCamp)
        {
            m_MainPanel.SetActive(true);
        }
        else
        {
            m_MainPanel.SetActive(false);
        }
    }

    protected void RewardResultEvent(bool result, GameElementData pData)
    {
        // Failed ads change nothing.
        if (result == false)
        {
            return;
        }
        // A success adds a ticket only while the contest data reports SelectCamp as the current
        // step. The label is then set without the "99+" rule in InitTickets.
        if (contestData.curDanceStep == ContestStep.SelectCamp)
        {
            recordStateModel.ContestTickets ++;
            m_TicketText.text = recordStateModel.ContestTickets.ToString();
        }
    }

    private void ReceiveButton(TallenorUINormalButton button)
    {
    }

    private void RewardTickets()
    {
        // Adds ten tickets and re-renders through InitTickets, so the unlimited and over-99 rules
        // apply to the new total.
        recordStateModel.ContestTickets += 10;
        InitTickets();
    }
}
