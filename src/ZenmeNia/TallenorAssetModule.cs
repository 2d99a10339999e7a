/*
 * Registers the dress and role asset control and the config-load signal with the framework, tying
 * that signal to its load command; each clean step undoes its init step.
 */
namespace ZenmeNia
{
	/// <summary>The dress and role assets: their control, and loading their config on request.</summary>
	public class TallenorAssetModule : TallenorModuleBase
	{
		protected override void InitSignals()
		{
			base.InitSignals();
			Bind<TallenorAssetLoadConfigHolderSignal>();
			BindCommand<TallenorAssetLoadConfigHolderSignal, TallenorAssetLoadConfigHolderCommand>();
		}

		protected override void CleanSignals()
		{
			// Unbinds before calling base, mirroring InitSignals, which calls base first.
			Unbind<TallenorAssetLoadConfigHolderSignal>();
			base.CleanSignals();
		}

		protected override void InitObjects()
		{
			base.InitObjects();
			Bind<TallenorAssetControl>();
		}

		protected override void CleanObjects()
		{
			Unbind<TallenorAssetControl>();
			base.CleanObjects();
		}
	}
}
