using Game;

namespace ZenmeNia
{
	/// <summary>The module of the dress-up scenes: their dress-up data and the category and item clicks.</summary>
	public class TallenorDressupSceneModule : TallenorSceneModuleBase
	{
		protected override void InitSignals()
		{
			base.InitSignals();
			Bind<TallenorDressupCategoryBtnClickSignal>();
			Bind<TallenorDressupItemBtnClickSignal>();
		}

		protected override void CleanSignals()
		{
			Unbind<TallenorDressupItemBtnClickSignal>();
			Unbind<TallenorDressupCategoryBtnClickSignal>();
			base.CleanSignals();
		}

		protected override void InitDatas()
		{
			base.InitDatas();
			Bind<TallenorDressupData>();
		}

		protected override void CleanDatas()
		{
			Unbind<TallenorDressupData>();
			base.CleanDatas();
		}
	}
}
