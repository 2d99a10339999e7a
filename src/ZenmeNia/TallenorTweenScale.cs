using UnityEngine;

namespace ZenmeNia
{
	/// <summary>While enabled, scales its object between the two scales of its range for a number of loops.</summary>
	public class TallenorTweenScale : MonoBehaviour
	{
		public TallenorTweenRange scaleRange = new TallenorTweenRange { From = Vector3.one, To = Vector3.one * 1.1f };

		[SerializeField]
		private float m_Duration = 0.2f;

		private float m_Time;
		private int m_LoopCount = -1;
		private bool m_PingPong = true;

		/// <summary>Starts (play) or stops the tween; loopCount loops (one way or to and fro), then it ends at From.</summary>
		public void TweenLoop(bool play, int loopCount, bool pingPong)
		{
			m_Time = 0f;
			m_LoopCount = play ? loopCount : 0;
			m_PingPong = pingPong;
			if (!play)
			{
				transform.localScale = scaleRange.From;
			}
		}

		private void Update()
		{
			if (m_LoopCount == 0)
			{
				return;
			}
			m_Time += Time.deltaTime;
			float loops = m_Time / m_Duration;
			if (m_LoopCount > 0 && loops >= m_LoopCount)
			{
				m_LoopCount = 0;
				transform.localScale = scaleRange.From;
				return;
			}
			float t = m_PingPong ? Mathf.PingPong(loops, 1f) : loops % 1f;
			transform.localScale = Vector3.Lerp(scaleRange.From, scaleRange.To, t);
		}
	}
}
