using UnityEngine;

namespace ZenmeNia
{
	public class TallenorTexture
	{
		/// <summary>A texture of one colour.</summary>
		public static Texture2D CreateColorTexture(int width, int height, bool mipmap, TextureFormat format, Color color)
		{
			Texture2D texture = new Texture2D(width, height, format, mipmap);
			Fill(texture, color);
			return texture;
		}

		internal static void Fill(Texture2D texture, Color color)
		{
			for (int y = 0; y < texture.height; y++)
			{
				for (int x = 0; x < texture.width; x++)
				{
					texture.SetPixel(x, y, color);
				}
			}
			texture.Apply();
		}

		/// <summary>The texture's colour at uv (0..1 each way); white when there is no texture or it is empty.</summary>
		internal static Color GetColor(Texture2D texture, Vector2 uv)
		{
			if (texture == null || texture.width <= 0 || texture.height <= 0)
			{
				return Color.white;
			}
			return texture.GetPixel((int)(uv.x * (texture.width - 1)), (int)(uv.y * (texture.height - 1)));
		}
	}
}
