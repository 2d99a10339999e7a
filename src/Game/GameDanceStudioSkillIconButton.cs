/*
 * A skill icon button in the dance studio. A click that passes the checks dispatches the click
 * signal with this button and flashes the selected look for half a second. While a guided skill is
 * set, only the button that matches it responds, and no button responds while the shared data says
 * icons cannot be touched. ShowResult pops a tick or cross over the icon, which then fades out.
 */
using ZenmeNia;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game
{
	public class GameDanceStudioSkillIconButton : TallenorUINormalButton
	{
		[Inject]
		public GameDanceStudioData danceStudioData{ get; set; }

		[Inject]
		public GameDanceStudioSkillIconBtnClickSignal buttonClickSignal{ get; set; }

		[SerializeField]
		private Sprite m_NormalIcon;

		[SerializeField]
		private Sprite m_SelectIcon;

		[SerializeField]
		private GameObject m_SelectObj;

		[SerializeField]
		private Image m_IconImage;

		[SerializeField]
		private ParticleSystem m_ButtonEffect;

		[SerializeField]
		private GameObject m_V;

		[SerializeField]
		private GameObject m_X;

		public SkillIcon m_SkillIcon;

		protected override void OnClick ()
		{
			// A guide value of SkillIcon_None means there is no guided step, so every icon passes
			// this check.
			if (danceStudioData.CurGuidSkillIcon != SkillIcon.SkillIcon_None && danceStudioData.CurGuidSkillIcon != m_SkillIcon)
				return;
			if (!danceStudioData.SkillIconCanTouch)
				return;
			buttonClickSignal.Dispatch (this);
			StartCoroutine (ShowIcon ());
		}

		protected override void OnButtonPress (bool press)
		{
			if (danceStudioData.CurGuidSkillIcon != SkillIcon.SkillIcon_None && danceStudioData.CurGuidSkillIcon != m_SkillIcon)
				return;
			if (!danceStudioData.SkillIconCanTouch)
				return;
			// Press feedback uses the same two checks as OnClick, so a blocked button shows no
			// press either.
			base.OnButtonPress (press);
		}

		private void ChangeButtonStatus(bool select)
		{
			if (select) {
				m_IconImage.sprite = m_SelectIcon;
				m_SelectObj.transform.localScale = Vector3.one;
				m_SelectObj.SetActive (true);
				// The highlight grows to 1.1 over the same 0.5 s that ShowIcon waits before hiding
				// it.
				LeanTween.scale (m_SelectObj, Vector3.one * 1.1f, .5f);
				m_ButtonEffect.Play ();
			} else {
				m_IconImage.sprite = m_NormalIcon;
				m_SelectObj.SetActive (false);
			}
		}

		public IEnumerator ShowIcon()
		{
			ChangeButtonStatus (true);
			yield return new WaitForSeconds (.5f);
			ChangeButtonStatus (false);
		}

		public void ShowResult(bool result)
		{
			m_V.SetActive (false);
			m_X.SetActive (false);
			if (result) {
				StartCoroutine (showResultEffect (m_V));
			} else {
				StartCoroutine (showResultEffect (m_X));
			}
		}

		private IEnumerator showResultEffect(GameObject obj)
		{
			obj.transform.localScale = Vector3.zero;
			obj.SetActive (true);
			LeanTween.scale (obj, Vector3.one, .3f).setEase (LeanTweenType.easeOutBack);
			yield return new WaitForSeconds (.3f);
			LeanTween.value (gameObject, 1.0f, 0.0f, .3f).setOnUpdate ((float value) => {
				obj.GetComponent<Image>().color = new Color (1f, 1f, 1f, value);
			});
			yield return new WaitForSeconds (.3f);
			// Alpha is restored before the object is hidden, so the next showing starts opaque.
			obj.GetComponent<Image>().color = new Color (1f, 1f, 1f, 1f);
			obj.SetActive (false);
		}
	}
}
