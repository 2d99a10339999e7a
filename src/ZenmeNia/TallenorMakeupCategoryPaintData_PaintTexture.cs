using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Items painted with a brush onto a layer of the face texture, inside an optional mask.
	/// </summary>
	public class TallenorMakeupCategoryPaintData_PaintTexture : TallenorMakeupCategoryPaintData
	{
		public string paintBrushPath;
		public string paintMaskPath;
		public int paintLayerId;
		public Vector2 BrushSize;
		public bool paintBlendColor;
		public bool faceToCameraWhenPaint;

		public override TallenorMakeupPaintType paintType
		{
			get { return TallenorMakeupPaintType.PaintBrush; }
		}
	}
}
