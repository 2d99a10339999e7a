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
			return TallenorTexture.GetColor(m_Texture, uv).a;
		}
	}
}
