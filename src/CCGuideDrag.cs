using System.Collections;
using UnityEngine;

/// <summary>A hand that shows a drag: it slides from start to end again and again until stopped.</summary>
public class CCGuideDrag : MonoBehaviour
{
	private const float k_SlideTime = 1f;
	private const float k_Pause = 0.3f;

	private Coroutine m_Play;

	public void Play(Vector3 start, Vector3 end)
	{
		Stop();
		gameObject.SetActive(true);
		m_Play = StartCoroutine(Slide(start, end));
	}

	public void Stop()
	{
		if (m_Play != null)
		{
			StopCoroutine(m_Play);
			m_Play = null;
		}
		gameObject.SetActive(false);
	}

	private IEnumerator Slide(Vector3 start, Vector3 end)
	{
		while (true)
		{
			for (float t = 0f; t < k_SlideTime; t += Time.deltaTime)
			{
				transform.position = Vector3.Lerp(start, end, t / k_SlideTime);
				yield return null;
			}
			transform.position = end;
			yield return new WaitForSeconds(k_Pause);
		}
	}
}
