/*
 * Open or Close restarts a half-second lerp that Update plays on the object's scale, relative to
 * the scale the object had in Awake.
 */
using UnityEngine;

/// <summary>
/// Grows a stage model in when opened and shrinks it away when closed.
/// </summary>
public class TallenorShowModelFadeView : MonoBehaviour
{
	private const float FadeTime = 0.5f;

	private Vector3 m_FullScale = Vector3.one;
	private float m_From;
	private float m_To = 1f;
	/// <summary>
	/// Starting at FadeTime means nothing animates before the first Open or Close.
	/// </summary>
	private float m_Time = FadeTime;

	public bool EffectShowFinished
	{
		get { return m_Time >= FadeTime; }
	}

	public void Open()
	{
		Fade(0f, 1f);
	}

	public void Close()
	{
		Fade(1f, 0f);
	}

	private void Awake()
	{
		m_FullScale = transform.localScale;
	}

	private void Fade(float from, float to)
	{
		m_From = from;
		m_To = to;
		m_Time = 0f;
		transform.localScale = m_FullScale * from;
	}

	private void Update()
	{
		if (EffectShowFinished)
		{
			return;
		}
		// Clamped so the final frame reaches the end factor; at 0.25 s, Open gives half scale.
		m_Time = Mathf.Min(m_Time + Time.deltaTime, FadeTime);
		transform.localScale = m_FullScale * Mathf.Lerp(m_From, m_To, m_Time / FadeTime);
	}
}
