using UnityEngine;

/// <summary>A star of a progress bar: PlayAnimation pops it in from nothing.</summary>
public class ProgressStar : MonoBehaviour
{
	private const float k_PopTime = 0.4f;

	public void PlayAnimation()
	{
		LeanTween.cancel(gameObject);
		transform.localScale = Vector3.zero;
		LeanTween.scale(gameObject, Vector3.one, k_PopTime).setEase(LeanTweenType.easeOutBack);
	}
}
