/*
 * Thin wrappers over LeanTween that start a tween on a GameObject, set its ease (linear unless one
 * is given) and return the LTDescr so callers can chain further settings; Stop cancels the
 * object's tweens.
 */
using UnityEngine;

/// <summary>Tweens of an object's place, scale and rotation.</summary>
public static class CCAction
{
	/// <summary>
	/// Moves in world space; MoveLocal and its X and Y forms move relative to the parent instead.
	/// </summary>
	public static LTDescr Move(GameObject target, Vector3 position, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.move(target, position, time).setEase(ease);
	}

	public static LTDescr MoveLocal(GameObject target, Vector3 localPosition, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.moveLocal(target, localPosition, time).setEase(ease);
	}

	public static LTDescr MoveLocalX(GameObject target, float x, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		// Only the local x is tweened, and y and z keep their values.
		return LeanTween.moveLocalX(target, x, time).setEase(ease);
	}

	public static LTDescr MoveLocalY(GameObject target, float y, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.moveLocalY(target, y, time).setEase(ease);
	}

	/// <summary>Turns the object to the local euler angles.</summary>
	public static LTDescr RotateTo(GameObject target, Vector3 eulerAngles, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.rotateLocal(target, eulerAngles, time).setEase(ease);
	}

	public static LTDescr ScaleTo(GameObject target, Vector3 scale, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.scale(target, scale, time).setEase(ease);
	}

	/// <summary>Stops the object's tweens where they are.</summary>
	public static void Stop(GameObject target)
	{
		LeanTween.cancel(target);
	}
}
