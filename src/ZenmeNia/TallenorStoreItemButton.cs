using Game;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A product in a store popup; tapping it asks the store to sell it.
	/// </summary>
	public class TallenorStoreItemButton : TallenorUINormalButton
	{
		[SerializeField]
		private TallenorStoreID m_StoreID;

		[Inject]
		public TallenorStoreControl storeControl { get; set; }

		[Inject]
		public StoreClickSignal storeClickSignal { get; set; }

		public TallenorStoreID StoreID
		{
			get { return m_StoreID; }
		}

		protected override void OnClick()
		{
			base.OnClick();
			if (storeControl.IsPurchased(m_StoreID))
			{
				return;
			}
			storeClickSignal.Dispatch(m_StoreID.ToString());
			storeControl.Purchase(m_StoreID);
		}
	}
}
