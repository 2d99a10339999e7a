using UnityEngine;

namespace ZenmeNia
{
	/// <summary>A button that can breathe: PlayTweenScale grows and shrinks it without end.</summary>
	public class TallenorUITweenScaleButton : TallenorUINormalButton
	{
		private const float k_TweenScale = 1.1f;
		private const float k_TweenTime = 0.6f;

		public void PlayTweenScale()
		{
			LeanTween.cancel(gameObject);
			transform.localScale = m_OriginalScale;
			LeanTween.scale(gameObject, m_OriginalScale * k_TweenScale, k_TweenTime)
				.setEase(LeanTweenType.easeInOutSine)
				.setLoopPingPong();
		}
	}
}
