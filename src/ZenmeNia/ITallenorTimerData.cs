namespace ZenmeNia
{
	/// <summary>
	/// Marks data that drives a countdown.
	/// </summary>
	public interface ITallenorTimerData
	{
	}
}
