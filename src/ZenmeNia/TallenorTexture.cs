using UnityEngine;

namespace ZenmeNia
{
	public class TallenorTexture
	{
		/// <summary>A texture of one colour.</summary>
		public static Texture2D CreateColorTexture(int width, int height, bool mipmap, TextureFormat format, Color color)
		{
			Texture2D texture = new Texture2D(width, height, format, mipmap);
			Color32[] pixels = new Color32[width * height];
			Color32 pixel = color;
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = pixel;
			}
			texture.SetPixels32(pixels);
			texture.Apply();
			return texture;
		}
	}
}
