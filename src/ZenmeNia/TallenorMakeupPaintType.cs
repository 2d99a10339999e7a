namespace ZenmeNia
{
	/// <summary>
	/// PaintBrush items are painted stroke by stroke; PaintDirect items apply at once.
	/// </summary>
	public enum TallenorMakeupPaintType
	{
		PaintBrush,
		PaintDirect,
	}
}
