using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// The store: the saved inventory and settings, the product keys, the store control and the
	/// signal that owned products changed.
	/// </summary>
	public class TallenorStoreModule : TallenorModuleBase
	{
		protected override void InitSignals()
		{
			Bind<TallenorStoreUpdateStateSignal>();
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
			Unbind<TallenorStoreUpdateStateSignal>();
		}
	}
}
