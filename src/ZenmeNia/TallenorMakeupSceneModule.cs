namespace ZenmeNia
{
	/// <summary>The module of a makeup scene: the paint signals its brush, guide and scene share.</summary>
	public class TallenorMakeupSceneModule : TallenorSceneModuleBase
	{
		protected override void InitSignals()
		{
			base.InitSignals();
			Bind<TallenorMakeupPaintSignal>();
			Bind<TallenorMakeupPaintEndSignal>();
		}

		protected override void CleanSignals()
		{
			Unbind<TallenorMakeupPaintEndSignal>();
			Unbind<TallenorMakeupPaintSignal>();
			base.CleanSignals();
		}
	}
}
