using UnityEngine;

/// <summary>
/// The tutorial hand: it shows a drag (a finger sliding from one place to another) or a touch (a
/// hand pulsing on one place, possibly mirrored).
/// </summary>
public class CCGuideManager : MonoBehaviour
{
	private const float k_PulseScale = 0.85f;
	private const float k_PulseTime = 0.4f;

	private CCGuideDrag m_Drag;
	private GameObject m_Hand;

	public CCGuideDrag Drag
	{
		get { return m_Drag; }
	}

	public static CCGuideManager Create(Transform parent)
	{
		GameObject guide = new GameObject("CCGuideManager");
		guide.transform.SetParent(parent, false);
		return guide.AddComponent<CCGuideManager>();
	}

	/// <summary>The finger and the hand, also for a guide that a scene holds rather than one made by Create.</summary>
	private void Awake()
	{
		GameObject finger = new GameObject("Finger");
		finger.transform.SetParent(transform, false);
		m_Drag = finger.AddComponent<CCGuideDrag>();
		finger.SetActive(false);
		m_Hand = new GameObject("Hand");
		m_Hand.transform.SetParent(transform, false);
		m_Hand.SetActive(false);
	}

	public void ShowFinger(Vector3 start, Vector3 end)
	{
		m_Drag.Play(start, end);
	}

	public void HideFinger()
	{
		m_Drag.Stop();
	}

	public void ShowHandClick(Vector3 position)
	{
		ShowHand(position, false);
	}

	public void HideHandClick()
	{
		LeanTween.cancel(m_Hand);
		m_Hand.SetActive(false);
	}

	public void ShowTouch(Vector3 position)
	{
		ShowHand(position, false);
	}

	/// <summary>A touch with the hand turned the other way.</summary>
	public void ShowMirrorTouch(Vector3 position)
	{
		ShowHand(position, true);
	}

	public void Stop()
	{
		HideFinger();
		HideHandClick();
	}

	private void ShowHand(Vector3 position, bool mirror)
	{
		LeanTween.cancel(m_Hand);
		m_Hand.SetActive(true);
		m_Hand.transform.position = position;
		Vector3 scale = new Vector3(mirror ? -1f : 1f, 1f, 1f);
		m_Hand.transform.localScale = scale;
		LeanTween.scale(m_Hand, scale * k_PulseScale, k_PulseTime).setLoopPingPong();
	}
}
