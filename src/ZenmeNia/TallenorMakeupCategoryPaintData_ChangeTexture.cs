namespace ZenmeNia
{
	/// <summary>
	/// Items that replace the layer's texture at once.
	/// </summary>
	public class TallenorMakeupCategoryPaintData_ChangeTexture : TallenorMakeupCategoryPaintData
	{
		public override TallenorMakeupPaintType paintType
		{
			get { return TallenorMakeupPaintType.PaintDirect; }
		}
	}
}
