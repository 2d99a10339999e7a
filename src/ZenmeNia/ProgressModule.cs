namespace ZenmeNia
{
	public class ProgressModule : TallenorModuleBase
	{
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
