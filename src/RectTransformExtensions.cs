using UnityEngine;

/// <summary>The size of a UI rectangle.</summary>
public static class RectTransformExtensions
{
	public static float GetWidth(this RectTransform target)
	{
		return target.rect.width;
	}

	public static float GetHeight(this RectTransform target)
	{
		return target.rect.height;
	}

	public static Vector2 GetSize(this RectTransform target)
	{
		return new Vector2(target.rect.width, target.rect.height);
	}

	public static void SetWidth(this RectTransform target, float width)
	{
		target.SetSize(new Vector2(width, target.rect.height));
	}

	public static void SetHeight(this RectTransform target, float height)
	{
		target.SetSize(new Vector2(target.rect.width, height));
	}

	/// <summary>Sets the size whatever the anchors: the size delta takes up the difference.</summary>
	public static void SetSize(this RectTransform target, Vector2 size)
	{
		Vector2 current = new Vector2(target.rect.width, target.rect.height);
		target.sizeDelta += size - current;
	}
}
