/*
 * No-ads purchase button that swaps its store ID for the A or B test variant before base
 * registration, and in debug store mode offers a popup that can grant no-ads without a real
 * purchase. UpdatePrice switches between two states: when purchased, the price is hidden and a
 * removed-ads label sits at unlockPosY; otherwise the localized price is shown and the label sits
 * at lockPosY.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;
using Game;
using UnityEngine.UI;

public class GameNoadsButton : TallenorNoadsButton 
    {
    private Game.GameDebugSkipRVPopup m_WatchRVConfirmPopup;
    [SerializeField]
    private Text nameText;

    public float unlockPosY;
    /// <summary>
    /// unlockPosY defaults to 0 when not set in the Inspector, so by default the purchased label
    /// sits 4.5 lower than the unpurchased label.
    /// </summary>
    public float lockPosY = 4.5f;

    [Inject]
    public IModalityManager modalityManager { get; set; }
    [Inject]
    public InventoryStateModel inventoryStateModel { get; set; }
    [Inject]
    public TallenorStoreUpdateStateSignal updateStoreStateSingal { get; set; }
    [Inject]
    public ITallenorStoreConfigData configData { get; set; }
    [Inject]
    public IAPPurchaseDoneSignal purchaseDoneSignal { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }
    [Inject]
    public SettingsStateModel settingsStateModel { get; set; }

    protected override void OnRegister()
    {
        switch (GameABTestControl.Instance.curABTestType)
        {
            case ABTestType.ATest:
                m_StoreID = globalData.GetATestAdjustStoreId(m_StoreID);
                break;
            case ABTestType.BTest:
                m_StoreID = globalData.GetBTestAdjustStoreId(m_StoreID);
                break;
        }
        // The ID swap comes first so the base registration works with the variant ID.
        base.OnRegister();
    }
   

    protected override void OnClick()
    {
        if (TallenorDebugSettingsData.Instance.IsDebugStoreMode)
        {
            ShowSkipPopup();
        }
        else
        {
            base.OnClick();
        }
    }

        private void ShowSkipPopup()
        {
            // Ignores clicks while a popup is already open or once no-ads is owned.
            if (m_WatchRVConfirmPopup != null || IsPurchased())
            {
                return;
            }

            IModalHandle handle = modalityManager.Add(new AppModalHandle("DebugSkipRVPopup", IModalMaskType.NonMasked), true, false);
            if (handle == null)
            {
                return;
            }

            m_WatchRVConfirmPopup = handle.Parent.GetComponentInChildren<Game.GameDebugSkipRVPopup>(true);
            if (m_WatchRVConfirmPopup == null)
            {
                return;
            }

            // Clearing the reference lets a later click open a new popup.
            m_WatchRVConfirmPopup.onButtonClicked += (bool skip) =>
            {
                m_WatchRVConfirmPopup = null;
                if (skip)
                {
                    // Skipping fakes a successful purchase: it records the click, turns no-ads on,
                    // sets the item's inventory quantity to 1 and dispatches a success result
                    // built around an empty item.
                    storeClickSignal.Dispatch(m_StoreID.ToString());

                    settingsStateModel.SetNoAds(true);
                    string key = configData.GetStoreKey(m_StoreID);
                    inventoryStateModel.SetQuantity(key, 1);

                    PurchaseIAPResult result = new PurchaseIAPResult(new InAppPurchasableItem(), PurchaseIAPResultCode.Success, BillerErrors.NO_ERROR);
                    purchaseDoneSignal.Dispatch(result);
                }
                else
                {
                    // Declining runs the base click handler, just as a non-debug click would.
                    base.OnClick();
                }
            };
        }

        protected override void UpdatePrice()
        {
            if (IsPurchased())
            {
                nameText.text = GameLocalization.Get(TallenorStoreKey.Store_Name_Ads_Removed);
                price.gameObject.SetActive(false);
                nameText.transform.SetLocal_Y(unlockPosY);
            }
            else
            {
                price.gameObject.SetActive(true);
                string uiPriceString = m_StoreControl.GetPriceString(m_StoreID, useISOCurrencySymbol);
                price.text = uiPriceString;
                nameText.text = GameLocalization.Get(TallenorStoreKey.Store_Name_NoAds);
                nameText.transform.SetLocal_Y(lockPosY);
            }
        }
}
