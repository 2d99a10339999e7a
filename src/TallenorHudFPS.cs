using UnityEngine;

/// <summary>Counts the frames per second, over half-second spans.</summary>
public class TallenorHudFPS : MonoBehaviour
{
	private const float k_Interval = 0.5f;

	private float m_Accumulated;
	private int m_Frames;

	public float FPS { get; private set; }

	private void Update()
	{
		m_Accumulated += Time.unscaledDeltaTime;
		m_Frames++;
		if (m_Accumulated >= k_Interval)
		{
			FPS = m_Frames / m_Accumulated;
			m_Accumulated = 0f;
			m_Frames = 0;
		}
	}
}
