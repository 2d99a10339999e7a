using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Limits painting to where the mask texture is opaque.
	/// </summary>
	public class TallenorMakeupMask
	{
		private readonly Texture2D m_Texture;

		public TallenorMakeupMask(Texture2D texture)
		{
			m_Texture = texture;
		}

		/// <summary>
		/// How much paint goes through at a texture position (0..1 each way).
		/// </summary>
		public float GetStrength(Vector2 uv)
		{
			if (m_Texture == null || m_Texture.width <= 0 || m_Texture.height <= 0)
			{
				return 1f;
			}
			return m_Texture.GetPixel((int)(uv.x * (m_Texture.width - 1)), (int)(uv.y * (m_Texture.height - 1))).a;
		}
	}
}
