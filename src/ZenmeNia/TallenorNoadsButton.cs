/*
 * The store control is fetched and the price shown in OnRegister, so UpdatePrice and OnClick rely
 * on registration having run; after that the price follows each store update signal.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// The "remove ads" button: shows the product's price until it is owned, and asks the store to
	/// sell it when tapped.
	/// </summary>
	public class TallenorNoadsButton : TallenorUINormalButton
	{
		[SerializeField]
		protected TallenorStoreID m_StoreID = TallenorStoreID.NoAds;
		[SerializeField]
		protected Text price;
		[SerializeField]
		protected bool useISOCurrencySymbol;

		[Inject]
		public StoreClickSignal storeClickSignal { get; set; }

		[Inject]
		public TallenorStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

		protected TallenorStoreControl m_StoreControl;

		protected override void OnRegister()
		{
			base.OnRegister();
			m_StoreControl = TallenorRoot.GetInstance<TallenorStoreControl>();
			UpdatePrice();
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			storeUpdateStateSignal.AddListener(UpdatePrice);
		}

		protected override void RemoveListeners()
		{
			storeUpdateStateSignal.RemoveListener(UpdatePrice);
			base.RemoveListeners();
		}

		protected override void OnClick()
		{
			base.OnClick();
			m_StoreControl.Purchase(m_StoreID);
		}

		protected bool IsPurchased()
		{
			return m_StoreControl.IsPurchased(m_StoreID);
		}

		protected virtual void UpdatePrice()
		{
			// Once the product is owned the price label is hidden, though its text is still
			// refreshed.
			price.gameObject.SetActive(!IsPurchased());
			price.text = m_StoreControl.GetPriceString(m_StoreID, useISOCurrencySymbol);
		}
	}
}
