using UnityEngine.UI;
using ZenmeNia;

public static class ImageSpriteExtensions
{
	/// <summary>Shows the sprite at path (under Resources), at its own size when nativeSize.</summary>
	public static void SetSprite(this Image image, string path, bool nativeSize = false)
	{
		TallenorSprite.SetSprite(image, path, nativeSize);
	}
}
