namespace ZenmeNia
{
	/// <summary>
	/// The module of the scene in force; views of the scene can have it injected.
	/// </summary>
	public class TallenorSceneModuleBase : TallenorModuleBase
	{
		public TallenorSceneModuleBase()
		{
			BindValue<TallenorSceneModuleBase>(this);
		}

		public TallenorSceneModuleData Data { get; internal set; }
	}
}
