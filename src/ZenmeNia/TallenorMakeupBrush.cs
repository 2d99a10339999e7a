using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A brush: its shape texture, its size in canvas pixels, its colour, and the most a stroke
	/// may move between two stamps before points are filled in.
	/// </summary>
	public class TallenorMakeupBrush
	{
		private static readonly Vector2 DefaultSize = new Vector2(32f, 32f);

		private readonly Texture2D m_Texture;

		public TallenorMakeupBrush(Texture2D texture) : this(texture, DefaultSize, Color.white)
		{
		}

		public TallenorMakeupBrush(Texture2D texture, Vector2 size, Color color)
		{
			m_Texture = texture;
			Size = size;
			Color = color;
			PointMaxSpacing = size * 0.25f;
		}

		public Vector2 Size { get; set; }

		public Vector2 PointMaxSpacing { get; set; }

		public Color Color { get; set; }

		public void SetSize(float size)
		{
			Size = new Vector2(size, size);
		}

		/// <summary>
		/// The brush's opacity at brushUV (0..1 each way): its texture's alpha inside a round tip.
		/// </summary>
		public float GetStrength(Vector2 brushUV)
		{
			Vector2 fromCentre = brushUV - new Vector2(0.5f, 0.5f);
			if (fromCentre.sqrMagnitude > 0.25f)
			{
				return 0f;
			}
			return TallenorTexture.GetColor(m_Texture, brushUV).a;
		}
	}
}
