using UnityEngine;
using UnityEngine.UI;

/// <summary>The star progress bar: its fill and "stars/max" text show how many stars are collected.</summary>
public class ProgressBarControl : MonoBehaviour
{
	[SerializeField]
	private Image m_Fill;

	[SerializeField]
	private Text m_Text;

	public void updateStatus(int stars, int maxStars)
	{
		m_Fill.fillAmount = maxStars > 0 ? Mathf.Clamp01((float)stars / maxStars) : 0f;
		m_Text.text = stars + "/" + maxStars;
	}
}
