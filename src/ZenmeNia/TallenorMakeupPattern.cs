using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The colours a brush paints with, taken from a texture laid over the brush's own area or
	/// over the whole canvas.
	/// </summary>
	public class TallenorMakeupPattern
	{
		public enum FillMode
		{
			BrushArea,
			CanvasArea,
		}

		private readonly Texture2D m_Texture;
		private readonly FillMode m_FillMode;

		public TallenorMakeupPattern(Texture2D texture, FillMode fillMode)
		{
			m_Texture = texture;
			m_FillMode = fillMode;
		}

		/// <summary>
		/// The colour at a canvas position (canvasUV) that lies at brushUV within the brush.
		/// </summary>
		public Color GetColor(Vector2 canvasUV, Vector2 brushUV)
		{
			return TallenorTexture.GetColor(m_Texture, m_FillMode == FillMode.BrushArea ? brushUV : canvasUV);
		}
	}
}
