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

		public TallenorStoreID StoreID
		{
			get { return m_StoreID; }
		}

		protected override void OnClick()
		{
			base.OnClick();
			storeControl.Purchase(m_StoreID);
		}
	}
}
