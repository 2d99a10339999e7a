/*
 * Changes a single coordinate of a transform, leaving the other two as they are.
 */
using UnityEngine;

/// <summary>Sets one coordinate of a transform.</summary>
public static class CCPosition
{
	public static void SetLocal_X(Transform target, float x)
	{
		target.SetLocal_X(x);
	}

	public static void SetLocal_Y(Transform target, float y)
	{
		target.SetLocal_Y(y);
	}

	public static void Set_Y(Transform target, float y)
	{
		Vector3 pos = target.position;
		// Vector3 is a struct copy, so it must be written back.
		pos.y = y;
		target.position = pos;
	}
}
