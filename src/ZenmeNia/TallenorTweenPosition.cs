using UnityEngine;

namespace ZenmeNia
{
	/// <summary>While enabled, moves its object to and fro between the two local positions of its range.</summary>
	public class TallenorTweenPosition : MonoBehaviour
	{
		public TallenorTweenRange positionRange = new TallenorTweenRange();

		[SerializeField]
		private float m_Duration = 1f;

		private float m_Time;

		private void Update()
		{
			m_Time += Time.deltaTime;
			float t = Mathf.PingPong(m_Time / m_Duration, 1f);
			transform.localPosition = Vector3.Lerp(positionRange.From, positionRange.To, t);
		}
	}
}
