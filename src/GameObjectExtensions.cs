using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>Puts the object and all its descendants on the layer.</summary>
	public static void MoveToLayer(this GameObject target, int layer)
	{
		target.layer = layer;
		foreach (Transform child in target.transform)
		{
			child.gameObject.MoveToLayer(layer);
		}
	}
}
