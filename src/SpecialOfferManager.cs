/*
 * Runs the timed discount offer: after Start loads the persisted session, StartCheckProgress polls
 * once per second, opening a 24-hour offer window on a qualifying new session, showing a countdown
 * button while it lasts and auto-opening the "SpecialOffer" popup at most once per session. The
 * expiry lives in recordStateModel.specialOfferTime, while the last offer session and an
 * impression count persist under record keys. Signal listeners hide the button after a full
 * purchase and log clicks, closes and purchases made while the popup is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SpecialOfferManager : TallenorUINormalButton
{
    public GameObject uiBtn;
    public Text timeText;

    [Inject]
    public GameGlobalData globalData { get; set; }
    [Inject]
    public TallenorPopupClosedSignal popupCloseSignal { get; set; }
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }
    [Inject]
    public TallenorGlobalRecordModel globalStateModel { get; set; }
    [Inject]
    public TallenorRemovePopupSignal removePopupSignal { get; set; }
    [Inject]
    public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }
    [Inject]
    public StoreClickSignal storeClickSignal { get; set; }

    [Inject]
    public IAPPurchaseDoneSignal purchaseDoneSignal { get; set; }

    /// <summary>
    /// Session number in which an offer window was last started, cached from the persisted
    /// specialOfferSessionKey value.
    /// </summary>
    private int showedSessionNum;
    /// <summary>
    /// True once the popup has been auto-shown, or when the stored session is not behind the
    /// current one; blocks further automatic shows.
    /// </summary>
    private bool showedPopup;

    /// <summary>
    /// Whether the current popup was opened by the coroutine rather than the timer button; reported
    /// as Open_source in analytics.
    /// </summary>
    private bool autoShowPopup;

    /// <summary>
    /// True from ShowPopup until the "SpecialOffer" popup closes; gates the click and purchase
    /// analytics and the removal of an expired popup.
    /// </summary>
    private bool specialOfferShowed;

    private Coroutine waitShowUiCoroutine;

    private readonly string specialOfferSessionKey = "specialOfferSessionKey";
    private readonly string specialOfferPopupAppearTimes = "specialOfferPopupAppearTimes";

    protected override void AddListeners()
    {
        base.AddListeners();

        popupCloseSignal.AddListener(OnPopupClose);
        storeUpdateSignal.AddListener(StoreUpdateEvent);

        storeClickSignal.AddListener(OnStoreItemClick);

        purchaseDoneSignal.AddListener(OnPurchasedDone);
    }

    protected override void RemoveListeners()
    {
        popupCloseSignal.RemoveListener(OnPopupClose);
        storeUpdateSignal.RemoveListener(StoreUpdateEvent);

        storeClickSignal.RemoveListener(OnStoreItemClick);

        purchaseDoneSignal.RemoveListener(OnPurchasedDone);

        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();

        uiBtn.SetActive(false);

        showedSessionNum = GetShowedSession;
        // For example, a stored 5 with SessionNumber 5 means this session was already used, so no
        // automatic popup; the stored default 0 allows it whenever SessionNumber is positive.
        showedPopup = showedSessionNum >= globalStateModel.SessionNumber;
    }

    public void StartCheckProgress()
    {
        if (isPackPurchased)
            return;
        waitShowUiCoroutine = StartCoroutine (WaitShowUiProgress());
    }

    protected override void OnClick()
    {
        TallenorFlurry.LogEvent("Discount_offer_timer_button_click", "Timer", timeRemaining.Hours);

        ShowPopup(false);
        GameFlurry.m_CurStoreTrigger = StoreTrigger.offerTimer;
    }

    void OnPopupClose(string key)
    {
        if (key == "SpecialOffer")
        {
            specialOfferShowed = false;
        }
    }

    public void ShowSpecialOfferOnOneYearFinished()
    {
        // Acts only when the current offer has expired: it records the session, opens a short
        // ten-minute window and restarts the polling coroutine so the button reappears.
        if (timeRemaining.TotalSeconds < 0)
        {
            UpdateShowedSession();
            recordStateModel.specialOfferTime = DateTime.Now.AddMinutes(10.0);
            if (waitShowUiCoroutine != null)
            {
                StopCoroutine(waitShowUiCoroutine);
            }
            StartCheckProgress();    
        }
    }

    IEnumerator WaitShowUiProgress()
    {
        while (true)
        {
            // A new window needs a session later than the recorded one, more than two sessions in
            // total and GameDuration above 40; recording the session first keeps this from
            // repeating within the same session.
            if (showedSessionNum < globalStateModel.SessionNumber && globalStateModel.SessionNumber > 2 && globalStateModel.GameDuration > 40)
            {
                UpdateShowedSession();
                if (timeRemaining.TotalSeconds < 0)
                {
                    // An offer still running is not extended; an offer that expired earlier gets a
                    // fresh window ending 24 hours from now.
                    recordStateModel.specialOfferTime = DateTime.Now.AddHours(24.0);
                }
            }

            if (timeRemaining.TotalSeconds >= 0)
            {
                uiBtn.SetActive(true);
                // TimeSpan's Hours, Minutes and Seconds are components, so 1 h 5 min 9 s shows as
                // 01:05:09 and any whole days are dropped.
                timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
                if (!showedPopup && !TallenorMainController.isPopupShowing)
                {
                    showedPopup = true;
                    ShowPopup(true);
                    GameFlurry.m_CurStoreTrigger = StoreTrigger.uncontrolled;
                }
            }
            else
            {
                uiBtn.SetActive(false);
                if (specialOfferShowed)
                {
                    removePopupSignal.Dispatch();
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    void ShowPopup(bool pAuto)
    {
        base.OnClick();

        autoShowPopup = pAuto;
        var param = new Dictionary<string, object>(0);
        param.Add("Timer", timeRemaining.Hours);
        param.Add("Open_source", autoShowPopup ? "Automatically" : "TimerButton");
        TallenorFlurry.LogEvent("Discount_offer_impression", param);
        specialOfferShowed = true;
        AddPopupAppearTime();
        TallenorMainController.ShowPopup ("SpecialOffer", IModalMaskType.NonMasked, TallenorAudioID.None); 
    }

    private TimeSpan timeRemaining
    {
        get
        {
            return recordStateModel.specialOfferTime - DateTime.Now;
        }
    }

    private bool isPackPurchased
    {
        get
        {
            return globalData.IsPurchased(TallenorStoreID.FullVersion) || globalData.IsPurchased(TallenorStoreID.FullGame);
        }
    }

    private void StoreUpdateEvent()
    {
        if (isPackPurchased)
        {
            if (waitShowUiCoroutine != null)
            {
                StopCoroutine (waitShowUiCoroutine);
            }
            uiBtn.SetActive(false);
        }
    }

    private void OnStoreItemClick(string key)
    {
        // Only clicks made while the offer popup is open are logged; the popups dispatch "Close"
        // from their close handlers, and any other key counts as a full-version click.
        if (!specialOfferShowed)
            return;
        
        var param = new Dictionary<string, object>(0);
        param.Add("Timer", timeRemaining.Hours);
        param.Add("Open_source", autoShowPopup ? "Automatically" : "TimerButton");
        if (key != "Close") {
            TallenorFlurry.LogEvent("Discount_offer_FV_click", param);
        } else {
            TallenorFlurry.LogEvent("Discount_offer_close_button_click", param);
        }
    }

    private void OnPurchasedDone(PurchaseIAPResult result)
    {
        if (!specialOfferShowed)
            return;

        // Only successful purchases made while the offer popup is open are logged, together with
        // the persisted impression count.
        if (result.result != PurchaseIAPResult.EResult.Success)
            return;
        
        var param = new Dictionary<string, object>(0);
        param.Add("Timer", timeRemaining.Hours);
        param.Add("Open_source", autoShowPopup ? "Automatically" : "TimerButton");
        param.Add("Impressions_count", GetPopupApearTimes);
        TallenorFlurry.LogEvent("Discount_offer_purchase", param);
    }

    private int GetShowedSession
    {
        get
        {
            if (!recordStateModel.HasKey(specialOfferSessionKey))
            {
                recordStateModel.SetData(specialOfferSessionKey, 0);
            }
            return recordStateModel.GetInt(specialOfferSessionKey);
        }
    }

    private void UpdateShowedSession()
    {
        showedSessionNum = globalStateModel.SessionNumber;
        recordStateModel.SetData(specialOfferSessionKey, globalStateModel.SessionNumber);
    }

    private int GetPopupApearTimes
    {
        get
        {
            if (!recordStateModel.HasKey(specialOfferPopupAppearTimes))
            {
                recordStateModel.SetData(specialOfferPopupAppearTimes, 0);
            }
            return recordStateModel.GetInt(specialOfferPopupAppearTimes);
        }
    }

    private void AddPopupAppearTime()
    {
        // Reading through GetPopupApearTimes creates the key at 0 if needed, so the first
        // impression stores 1.
        recordStateModel.SetData(specialOfferPopupAppearTimes, GetPopupApearTimes + 1);
    }
}
