namespace ZenmeNia
{
	/// <summary>
	/// How a makeup category's items are put on.
	/// </summary>
	public abstract class TallenorMakeupCategoryPaintData
	{
		public abstract TallenorMakeupPaintType paintType { get; }
	}
}
