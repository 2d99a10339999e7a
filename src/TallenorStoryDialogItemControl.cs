using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// One speaker's dialog box: it comes in, shows its lines one at a time (each until the mask is
/// clicked, or for autoCloseTime when it closes by itself), then goes out.
/// </summary>
public class TallenorStoryDialogItemControl : MonoBehaviour
{
	private const float k_AnimTime = 0.3f;

	[SerializeField]
	private Text m_Text;

	[SerializeField]
	private Image m_HeadIcon;

	[SerializeField]
	private GameObject m_Tip;

	private bool m_Clicked;

	/// <summary>Init, every line, out; then onClose.</summary>
	public IEnumerator Show(TallenorStoryDialogDataModel data, Action onClose)
	{
		yield return StartCoroutine(Init(data));
		for (int i = 0; i < data.contentTexts.Length; i++)
		{
			yield return StartCoroutine(ControlShow(data, i));
		}
		yield return StartCoroutine(OutAnimation(data));
		if (onClose != null)
		{
			onClose();
		}
	}

	/// <summary>Places the box, sets the speaker's head and scales the box in.</summary>
	public IEnumerator Init(TallenorStoryDialogDataModel data)
	{
		transform.localPosition = data.itemRootPosition;
		m_Text.transform.localPosition = data.TextRootPosition;
		m_Text.text = string.Empty;
		if (data.isUIRole && !string.IsNullOrEmpty(data.headIconPath))
		{
			TallenorSprite.SetSprite(m_HeadIcon, data.headIconPath);
		}
		m_Tip.SetActive(false);
		yield return StartCoroutine(ScaleTo(Vector3.zero, Vector3.one));
	}

	/// <summary>Shows line index (nothing when the speaker has fewer lines) and waits until it is done.</summary>
	public IEnumerator ControlShow(TallenorStoryDialogDataModel data, int index)
	{
		if (index >= data.contentTexts.Length)
		{
			yield break;
		}
		m_Text.text = GameLocalization.Get(data.contentTexts[index]);
		Debug.Log("Story dialog " + data.name + ": " + m_Text.text);
		m_Clicked = false;
		float shown = 0f;
		while (!(m_Clicked && data.canClickMaskClose) && !(data.autoClose && shown >= data.autoCloseTime))
		{
			shown += Time.deltaTime;
			if (data.tipEnable && shown >= data.tipDelayTime)
			{
				m_Tip.SetActive(true);
			}
			yield return null;
		}
		m_Tip.SetActive(false);
	}

	public IEnumerator OutAnimation(TallenorStoryDialogDataModel data)
	{
		yield return StartCoroutine(ScaleTo(Vector3.one, Vector3.zero));
	}

	public void OnMaskClick()
	{
		m_Clicked = true;
	}

	private IEnumerator ScaleTo(Vector3 from, Vector3 to)
	{
		for (float t = 0f; t < k_AnimTime; t += Time.deltaTime)
		{
			transform.localScale = Vector3.Lerp(from, to, t / k_AnimTime);
			yield return null;
		}
		transform.localScale = to;
	}
}
