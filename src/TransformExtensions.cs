using UnityEngine;

/// <summary>Shortcuts on transforms: one local coordinate, offsets, children.</summary>
public static class TransformExtensions
{
	public static void SetLocal_X(this Transform target, float x)
	{
		Vector3 pos = target.localPosition;
		pos.x = x;
		target.localPosition = pos;
	}

	public static void SetLocal_Y(this Transform target, float y)
	{
		Vector3 pos = target.localPosition;
		pos.y = y;
		target.localPosition = pos;
	}

	public static void AddLocal(this Transform target, Vector3 offset)
	{
		target.localPosition += offset;
	}

	public static void AddLocal_Y(this Transform target, float y)
	{
		target.SetLocal_Y(target.localPosition.y + y);
	}

	/// <summary>Destroys every child (at the end of the frame).</summary>
	public static void RemoveAllChildren(this Transform target)
	{
		for (int i = target.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(target.GetChild(i).gameObject);
		}
	}

	/// <summary>The first descendant named nodeName (searched depth first), or null.</summary>
	/// <param name="includeSelf">Whether target itself may be the node.</param>
	public static Transform FindNode(this Transform target, string nodeName, bool includeSelf)
	{
		if (includeSelf && target.name == nodeName)
		{
			return target;
		}
		for (int i = 0; i < target.childCount; i++)
		{
			Transform found = target.GetChild(i).FindNode(nodeName, true);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
