/*
 * Shows the special offer popup with the full game's store price and a countdown to
 * recordStateModel.specialOfferTime, closing itself when the time runs out. Each close path goes
 * through CloseBtnClick, which dispatches "Close" on the store click signal before the base close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SpecialOfferPopup : TallenorGenericPopupBase
{
    public GameObject reparentUis;

    [Inject]
    public StoreClickSignal storeClickSignal { get; set; }
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    [SerializeField]
    private Text m_NormalPrice;
    [SerializeField]
    private Text timeText;

    protected override void Start()
    {
        reparentUis.transform.SetParent(m_ScaleParent.transform);
        UpdateNormalPrice ();
        base.Start();
    }

    override protected void OnShowFinished()
    {
        base.OnShowFinished();
        StartCoroutine(WaitForEndTime());
    }

    [Inject]
    public TallenorStoreControl m_StoreControl { get; set; }
	private void UpdateNormalPrice()
	{
		var localPriceString = m_StoreControl.GetPriceString (TallenorStoreID.FullGame, false);
		// Without a localized price string for FullGame, a fixed price text is shown instead.
		if (!string.IsNullOrEmpty (localPriceString)) {
			m_NormalPrice.text = localPriceString;
		} else {
			m_NormalPrice.text = "$12.99";
		}
	}

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }
        
    private TimeSpan timeRemaining
    {
        get
        {
            return recordStateModel.specialOfferTime - DateTime.Now;
        }
    }

    IEnumerator WaitForEndTime()
    {
        // Refreshes the hh:mm:ss text once per second; once the time has passed, the popup closes
        // itself, which the manager logs as a close-button click while its offer is flagged as
        // shown.
        while (timeRemaining.TotalSeconds >= 0)
        {
            timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
            yield return new WaitForSeconds(1.0f);
        }

        CloseBtnClick();
    }

    override protected void CloseBtnClick()
    {
        storeClickSignal.Dispatch("Close");
        base.CloseBtnClick();
    }

    override protected void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
    {
        switch (buttonID)
        {
            // Routing the close button through CloseBtnClick keeps the "Close" dispatch on this
            // path too.
            case TallenorUIButtonID.Popup_Close:
                CloseBtnClick();
                break;
        }
    }

    override protected void OnButtonClickWithButtonName(string buttonName)
    {
        switch (buttonName)
        {
            case "SpecialFV":
                break;
        }
    }
}
