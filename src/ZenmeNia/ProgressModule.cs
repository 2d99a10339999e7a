using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Scene progress: the star meter data and the signals that a scene's stars, gold and end send.
	/// </summary>
	public class ProgressModule : TallenorModuleBase
	{
		protected override void InitSignals()
		{
			Bind<GenerateStarSingal>();
			Bind<FinishedStarCompleteSignal>();
			Bind<GoldFlyToScoreBarFinishSignal>();
			Bind<EndSceneSignal>();
		}

		protected override void CleanSignals()
		{
			Unbind<GenerateStarSingal>();
			Unbind<FinishedStarCompleteSignal>();
			Unbind<GoldFlyToScoreBarFinishSignal>();
			Unbind<EndSceneSignal>();
		}

		protected override void InitDatas()
		{
			Bind<ProgressData>();
		}

		protected override void CleanDatas()
		{
			Unbind<ProgressData>();
		}
	}
}
