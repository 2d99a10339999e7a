namespace ZenmeNia
{
	/// <summary>
	/// Lock state of dress-up and other scene items (their rewarded-video releases).
	/// </summary>
	public class TallenorDressStateModel : TallenorLockableStateModel<TallenorDressStateData>
	{
	}
}
