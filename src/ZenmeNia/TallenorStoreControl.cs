using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Answers what the player owns. A product is owned when the saved inventory holds it, and only
	/// a completed purchase puts it there.
	/// </summary>
	public class TallenorStoreControl
	{
		[Inject]
		public InventoryStateModel inventoryStateModel { get; set; }

		[Inject]
		public ITallenorStoreConfigData configData { get; set; }

		[Inject]
		public TallenorStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

		[Inject]
		public IAPPurchaseDoneSignal purchaseDoneSignal { get; set; }

		[Inject]
		public StoreClickSignal storeClickSignal { get; set; }

		public bool IsPurchased(TallenorStoreID storeID)
		{
			return inventoryStateModel.GetQuantity(configData.GetStoreKey(storeID)) > 0;
		}

		/// <summary>
		/// The product's price as the billing service shows it; no billing service answers here,
		/// so there is no price to show.
		/// </summary>
		public string GetPriceString(TallenorStoreID storeID, bool useISOCurrencySymbol)
		{
			return string.Empty;
		}

		/// <summary>
		/// A tap on a product: unless it is owned already, tells the click signal and asks the billing
		/// service to sell it. No billing service answers here, so the product stays unpaid and the
		/// purchase is reported as failed.
		/// </summary>
		public void Purchase(TallenorStoreID storeID)
		{
			if (IsPurchased(storeID))
			{
				return;
			}
			storeClickSignal.Dispatch(storeID.ToString());
			Debug.Log("StoreControl: purchase of " + configData.GetStoreKey(storeID) + " asked: billing is not available, nothing was bought");
			purchaseDoneSignal.Dispatch(new PurchaseIAPResult(new InAppPurchasableItem(), PurchaseIAPResultCode.Failed, BillerErrors.BILLING_UNAVAILABLE));
		}

		/// <summary>
		/// Test-only: records storeID as bought, as a completed purchase would. Nothing in the game
		/// or the example calls it.
		/// </summary>
		public static void MarkPurchasedForTest(TallenorStoreID storeID)
		{
			TallenorStoreControl control = TallenorRoot.GetInstance<TallenorStoreControl>();
			control.inventoryStateModel.SetQuantity(control.configData.GetStoreKey(storeID), 1);
			control.storeUpdateStateSignal.Dispatch();
			control.purchaseDoneSignal.Dispatch(new PurchaseIAPResult(new InAppPurchasableItem(), PurchaseIAPResultCode.Success, BillerErrors.NO_ERROR));
		}
	}
}
