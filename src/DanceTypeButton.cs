/*
 * A dance-style button on the contest screen. It tints itself grey when moves are lacking or a
 * mission locks it. On click it either asks for tickets, asks for moves, or moves the contest to
 * the DesignDance step. Start decides once whether the button can be clicked, then runs CheckGrey,
 * and every store update runs CheckGrey again so purchases change the tint. On click, the ticket
 * check comes before the moves check. A ticket is spent only after both checks pass, and not on
 * the first contest.
 */
using ZenmeNia;
using Game;
using Game.Event;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.UI;
using TabTale;

public class DanceTypeButton : TallenorUINormalButton
{
    public DanceType m_DanceType;
    [SerializeField]private GameObject m_HandTip;
    [SerializeField]private GameObject m_New;
    /// <summary>
    /// Set to false at most once, in Start, and never reset here. While false, OnClick returns at
    /// once and CheckGrey keeps the button grey.
    /// </summary>
    bool m_CanClick = true;

    [Inject]
    public ContestStepControlSignal stepSignal { get; set; }
    [Inject]
    public ContestData contestData { get; set; }
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }
    [Inject]
    public TallenorStoreUpdateStateSignal storeUpdateSigal { get; set; }

    protected override void Start()
    {
        base.Start();
        // While the Hiphop mission is active, every non-Hiphop button is locked unless the player
        // came from a dance challenge.
        if (recordStateModel.MissionToHiphopContest && m_DanceType != DanceType.Hiphop && !globalData.IsFromDanceChallenge)
        {
            m_CanClick = false;
        }
        CheckGrey();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        storeUpdateSigal.AddListener(CheckGrey);
    }

    protected override void RemoveListeners()
    {
        storeUpdateSigal.RemoveListener(CheckGrey);
        base.RemoveListeners();
    }

    private void CheckGrey()
    {
        // Every child Image gets the grey tint (130,130,130) when moves are lacking or the button
        // is locked. Otherwise every child Image goes back to white.
        if (!CheckEnoughMoves() || !m_CanClick)
        {
            Image[] imgs = GetComponentsInChildren<Image>();
            for (int i = 0; i < imgs.Length; i++)
            {
                imgs[i].color = new Color32(130, 130, 130, 255);
            }
        }
        else
        {
            Image[] imgs = GetComponentsInChildren<Image>();
            for (int i = 0; i < imgs.Length; i++)
            {
                imgs[i].color = new Color32(255, 255, 255, 255);
            }
        }

        // Clearing IsFromDanceChallenge after the Challenge button shows its hand tip makes this a
        // one-time tip. Any button whose checks run afterwards sees the flag as false.
        if (globalData.IsFromDanceChallenge && m_HandTip != null && m_DanceType == DanceType.Challenge)
        {
            m_HandTip.SetActive(true);
            globalData.IsFromDanceChallenge = false;
        }
        if (recordStateModel.MissionToHiphopContest && m_DanceType == DanceType.Hiphop && !globalData.IsFromDanceChallenge)
        {
            m_HandTip.SetActive(true);
        }
        // The New badge appears only on the Challenge button, only before the challenge was ever
        // entered and only when it has enough moves. Every other button that has a badge hides it.
        if (!recordStateModel.EnterChallenge && m_New != null && m_DanceType == DanceType.Challenge && CheckEnoughMoves())
        {
            m_New.SetActive(true);
        }
        else if (m_New != null)
        {
            m_New.SetActive(false);
        }
    }

    protected override void OnClick()
    {
        if (!m_CanClick) return;
        base.OnClick();
        // The dance type is stored before any check, so every popup opened below sees the chosen
        // style.
        contestData.danceType = m_DanceType;
        // With zero tickets and no unlimited purchase, a ticket request popup opens. It is the
        // no-video version if NoAds was bought or no rewarded video is ready, and the video
        // version otherwise. The style name builds the analytics label; for example, Hiphop gives
        // BattleArena_HiphopDancestyleRequestTickets.
        if (recordStateModel.ContestTickets == 0 && !globalData.IsPurchased(TallenorStoreID.UnlimitedTickets))
        {
            string str = string.Format("BattleArena_{0}DancestyleRequestTickets", m_DanceType.ToString());

			if (globalData.IsPurchased(TallenorStoreID.NoAds))
			{
				// The store trigger and item record this button as the source before the no-video
				// popup opens.
				GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
				GameFlurry.m_CurStoreItem = gameObject.name;
				TallenorMainController.ShowPopup("RequestTicketsPopupNoRV", IModalMaskType.NonMasked);
			}
			else if(TallenorMainController.AdsControl.RVReady ){
                TallenorFlurry.LogEvent("Video_Available_Impression", "Impression", str);
                TallenorMainController.ShowPopup("RequestTicketsPopupForRV", IModalMaskType.NonMasked);
            }else
            {
                TallenorFlurry.LogEvent("Video_NOT_Available_Impression", "Impression", str);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = gameObject.name;
                TallenorMainController.ShowPopup("RequestTicketsPopupNoRV", IModalMaskType.NonMasked);
            }
            return;
        }

        // Challenge asks for challenge moves. Other styles record the store source and ask for
        // moves.
        if (!CheckEnoughMoves())
        {
            //道具不足，请求道具
            if (m_DanceType == DanceType.Challenge)
            {
                TallenorMainController.ShowPopup("RequestChallengeMovesPopup", IModalMaskType.NonMasked);
            }
            else
            {
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = gameObject.name;
                TallenorMainController.ShowPopup("RequestMovesPopup", IModalMaskType.NonMasked);
            }
            return;
        }

        // The first contest is free, so no ticket is taken.
        if (!recordStateModel.FirstContest)
        {
            recordStateModel.ContestTickets--;
        }
        globalData.curContestDanceType = m_DanceType;
        // The step is dispatched before EnterChallenge is set, so listeners of DesignDance still
        // see the previous flag value.
        stepSignal.Dispatch(ContestStep.DesignDance);
        if (m_DanceType == DanceType.Challenge)
        {
            recordStateModel.EnterChallenge = true;
        }
    }

    /// <summary>
    /// Challenge passes only when class status 0 is non-negative. Other styles also pass when the
    /// move pack mapped by GetStoreIdByDance has been bought.
    /// </summary>
    private bool CheckEnoughMoves()
    {
        if (m_DanceType == DanceType.Challenge)
        {
            int status = recordStateModel.GetClassStatus(m_DanceType, 0);
            return status >= 0;
        }
        else
        {
            TallenorStoreID storeMoveID = globalData.GetStoreIdByDance(m_DanceType);

            if (globalData.IsPurchased(storeMoveID))
            {
                return true;
            }

            int status = recordStateModel.GetClassStatus(m_DanceType, 0);
            return status >= 0;
        }
    }
}
