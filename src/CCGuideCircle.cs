using UnityEngine;

/// <summary>A circle marking where to act, with an arrow pointing at it.</summary>
public class CCGuideCircle : MonoBehaviour
{
	[SerializeField]
	private GameObject m_Arrow;

	public void SetTipPosition(Vector3 position, GuideArrowType arrowType)
	{
		transform.position = position;
	}

	public void SetArrowEnable(bool enable)
	{
		m_Arrow.SetActive(enable);
	}

	public void ShowTip()
	{
		gameObject.SetActive(true);
	}

	public void HideTip()
	{
		gameObject.SetActive(false);
	}
}
