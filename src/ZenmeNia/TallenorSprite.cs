using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
	public class TallenorSprite
	{
		/// <summary>Shows the sprite at path (under Resources), at its own size when nativeSize.</summary>
		public static void SetSprite(Image image, string path, bool nativeSize = false)
		{
			image.sprite = Resources.Load<Sprite>(path);
			if (nativeSize)
			{
				image.SetNativeSize();
			}
		}
	}
}
