/*
 * Plays a timed fade sequence and then closes the popup. Init sets the mask and text to nearly
 * transparent before base.Start runs. The overridden ShowPopup runs the Show coroutine: the mask
 * fades in, the text fades in, both hold, the text fades out, then the mask fades out. Each wait
 * matches its tween's duration, so each fade ends before the next begins, and ClosePopup runs
 * about 3.4 s after the start (0.5 + 0.7 + 1 + 0.7 + 0.5).
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
	public class GameComeSoonPopupFullVersion : TallenorGenericPopupBase
	{
		[SerializeField] private Image m_Mask;
		[SerializeField] private Text m_Text;
		/// <summary>
		/// Duration in seconds of both text fades; the mask fades use a fixed 0.5 s.
		/// </summary>
		private float m_Time = 0.7f;

		protected override void ShowPopup()
		{
			StartCoroutine(Show());
		}

		protected override void Start()
		{
			Init();
			base.Start();
		}

		private void Init()
		{
			// Alpha 1/255 matches the tweens' starting value of 1, so the first tween update
			// causes no jump.
			m_Mask.color = new Color(0, 0, 0, 1.0f / 255.0f);
			m_Text.color = new Color(1, 1, 1, 1.0f / 255.0f);
		}

		IEnumerator Show()
		{
			// The tween runs from 1 to 255, and dividing by 255 maps it to an alpha range of about
			// 0.004 to 1.
			LeanTween.value(1,255,0.5f).setOnUpdate((float value) => {
				m_Mask.color = new Color(0, 0, 0, value/255.0f);      
			});

			yield return new WaitForSeconds(0.5f);

			LeanTween.value(1,255,m_Time).setOnUpdate((float value) => {
				m_Text.color = new Color(1, 1, 1, value/255.0f);      
			});

			yield return new WaitForSeconds(m_Time);

			// Adds a one-second hold with the text fully visible.
			yield return new WaitForSeconds(1f);

			LeanTween.value(255,1,m_Time).setOnUpdate((float value) => {
				m_Text.color = new Color(1, 1, 1, value/255.0f);      
			});

			yield return new WaitForSeconds(m_Time);

			LeanTween.value(255,1,0.5f).setOnUpdate((float value) => {
				m_Mask.color = new Color(0, 0, 0, value/255.0f);      
			});
			yield return new WaitForSeconds(0.5f);

			ClosePopup();
		}
	}
}
