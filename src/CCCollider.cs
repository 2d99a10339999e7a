using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>Whether a screen point is over a collider, seen through a camera.</summary>
public static class CCCollider
{
	/// <summary>Whether the ray through the screen point hits the collider (through the scene's main camera when none is given).</summary>
	public static bool GetHitEnable(Collider collider, Vector3 screenPos, Camera camera = null)
	{
		RaycastHit hit;
		return Raycast(camera != null ? camera : Camera.main, collider, screenPos, out hit);
	}

	/// <summary>Whether the finger (or the screen point given) is on the collider.</summary>
	public static bool IsTouchCollider(Camera camera, Collider collider)
	{
		return IsTouchCollider(camera, collider, Input.mousePosition);
	}

	public static bool IsTouchCollider(Camera camera, Collider collider, Vector3 screenPos)
	{
		RaycastHit hit;
		return Raycast(camera, collider, screenPos, out hit);
	}

	/// <summary>Where the ray through the screen point meets the collider (seen through the scene's main camera); an empty hit when it misses.</summary>
	public static RaycastHit GetColliderHit(Collider collider, Vector3 screenPos)
	{
		RaycastHit hit;
		Raycast(Camera.main, collider, screenPos, out hit);
		return hit;
	}

	/// <summary>The T on every collider under the screen point.</summary>
	public static List<T> GetComponents<T>(Camera camera, Vector3 screenPos)
	{
		List<T> found = new List<T>();
		foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(screenPos), Mathf.Infinity))
		{
			T component = hit.collider.GetComponent<T>();
			if (component != null)
			{
				found.Add(component);
			}
		}
		return found;
	}

	private static bool Raycast(Camera camera, Collider collider, Vector3 screenPos, out RaycastHit hit)
	{
		foreach (RaycastHit candidate in Physics.RaycastAll(camera.ScreenPointToRay(screenPos), Mathf.Infinity))
		{
			if (candidate.collider == collider)
			{
				hit = candidate;
				return true;
			}
		}
		hit = new RaycastHit();
		return false;
	}
}
