using Game;
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// The store: the saved inventory and settings, the product keys, the store control, and the
	/// signals of a tap on a product and of a change in what the player owns.
	/// </summary>
	public class TallenorStoreModule : TallenorModuleBase
	{
		protected override void InitSignals()
		{
			Bind<TallenorStoreUpdateStateSignal>();
			Bind<StoreClickSignal>();
		}

		protected override void InitDatas()
		{
			Bind<InventoryStateModel>();
			Bind<SettingsStateModel>();
			BindType<ITallenorStoreConfigData, TallenorStoreConfigData>();
			Bind<TallenorStoreControl>();
		}

		protected override void CleanDatas()
		{
			Unbind<TallenorStoreControl>();
			Unbind<ITallenorStoreConfigData>();
			Unbind<SettingsStateModel>();
			Unbind<InventoryStateModel>();
		}

		protected override void CleanSignals()
		{
			Unbind<StoreClickSignal>();
			Unbind<TallenorStoreUpdateStateSignal>();
		}
	}
}
