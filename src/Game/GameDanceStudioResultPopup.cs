/*
 * Shows the dance studio's end-of-round result popup. The title's colour and localized text
 * reflect the star count, and the panel scales in. A coroutine then reveals each star, sends XP
 * stars toward the title, waits for the scene's semester XP animation and finally pops in the
 * confirm button. Touch input is disabled globally for the whole reveal and restored at its end.
 * Closing, whether by the close button or the device back button, scales the panel out, destroys
 * the popup and dispatches the popup-closed signal with this popup's key.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using ZenmeNiaM31;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game
{
	public class GameDanceStudioResultPopup : TabTale.GameView, TabTale.IBackButtonListener
	{
		[Inject]
		public GameDanceStudioData danceStudioData { get; set; }

		[Inject]
		public GameRecordStateModel recordStateModel { get; set; }

		[Inject]
		public TallenorPopupClosedSignal popupCloseSignal { get; set; }

		[Inject]
		public TabTale.IBackButtonService backButtonService { get; set; }

		[Inject]
		public TabTale.SoundManager soundManagerPop { get; set; }

		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

		[Inject]
		public GameGlobalData gameGlobalData{ get; set; }

		[SerializeField]
		private GameObject m_ScaleParent;

		/// <summary>
		/// Sent with the closed signal so that listeners can tell which popup closed.
		/// </summary>
		[SerializeField]
		private string m_PopupKey;

		[SerializeField]
		private GameObject[] m_Stars;

		[SerializeField]
		private Text m_TitleTxt;

		[SerializeField]
		private GameObject m_VBtnObj;

		[SerializeField]
		protected float mNormalAniTime = .5f;

		[SerializeField]
		protected bool m_NeedAudio = true;

		/// <summary>
		/// Set once a close has begun, so that a later back press does not start a second close.
		/// </summary>
		private bool handleBackEvent = false;

		protected override void AddListeners ()
		{
			base.AddListeners ();
			uiButtonClickSignal.AddListener (OnUIButtonClick);
			this.SubscribeToBackButtonEvent ();
		}

		protected override void RemoveListeners ()
		{
			uiButtonClickSignal.RemoveListener (OnUIButtonClick);
			this.UnSubscribeFromBackButtonEvent ();
			base.RemoveListeners ();
		}

		protected override void Start ()
		{
			base.Start ();
			Init ();
			// Init runs first, so the title is already styled when the panel starts scaling in.
			ShowPopup ();
		}

		private void Init()
		{
			// Three stars give the "amazing" title and two give "nice work". Any other count,
			// including zero, falls through to "good try".
			if (danceStudioData.m_CurStarCount == 3) {
				m_TitleTxt.color = new Color (255 / 255f, 0 / 255f, 73 / 255f, 255 / 255f);
				m_TitleTxt.text = GameLocalization.Get ("txt_result_amazing");
			} else if (danceStudioData.m_CurStarCount == 2) {
				m_TitleTxt.color = new Color (146 / 255f, 211 / 255f, 0 / 255f, 255 / 255f);
				m_TitleTxt.text = GameLocalization.Get ("txt_result_nicework");
			} else {
				m_TitleTxt.color = new Color (0 / 255f, 177 / 255f, 255 / 255f, 255 / 255f);
				m_TitleTxt.text = GameLocalization.Get ("txt_result_goodtry");
			}
			// The outline takes the same colour as the text; this expects an Outline component on
			// the title object.
			m_TitleTxt.transform.GetComponent<Outline> ().effectColor = m_TitleTxt.color;
		}

		private void OnShowFinished()
		{
			StartCoroutine (ShowResult ());
		}

		private IEnumerator ShowResult()
		{
			// Touch stays off through every yield below and is turned back on only at the very
			// end, so input is blocked for the whole reveal.
			TallenorMainController.Instance.TouchEnable = false;
			if (danceStudioData.m_CurStarCount == 1) {
				TallenorAudio.PlaySound (TallenorAudioID.DanceStudio_GYM_Star_A);
			} else if (danceStudioData.m_CurStarCount == 2) {
				TallenorAudio.PlaySound (TallenorAudioID.DanceStudio_GYM_Star_B);
			} else if (danceStudioData.m_CurStarCount == 3) {
				TallenorAudio.PlaySound (TallenorAudioID.DanceStudio_GYM_Star_C);
			}
			// Each star starts at three times its size and eases to normal size over 0.3 s, and
			// its particles play after that wait. Three stars therefore take about 0.9 s.
			for (int i = 0; i < danceStudioData.m_CurStarCount; i ++) {
				if (i < m_Stars.Length) {
					m_Stars [i].transform.localScale = Vector3.one * 3;
					m_Stars [i].SetActive (true);
					LeanTween.scale (m_Stars [i], Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBack);
					yield return new WaitForSeconds (0.3f);
					m_Stars [i].GetComponentInChildren<ParticleSystem> ().Play ();
				}
			}
			// Fireworks play only for three or more stars; the particle object is found by its
			// child name.
			if (danceStudioData.m_CurStarCount > 2) {
				transform.Find ("Puppy_fireworks_001").GetComponent<ParticleSystem> ().Play (true);
				TallenorAudio.PlaySound ("sound_effect/firework");
			}
			// This loop stops at m_Stars.Length, so a star count above the array size sends no
			// extra XP stars.
			for (int i = 0; i < danceStudioData.m_CurStarCount && i < m_Stars.Length; i ++) {
				GameObject xpObj = TallenorLoad.Instantiate ("XPStar", m_ScaleParent.transform, TallenorLoad.TransStayOption.Non);
				xpObj.transform.position = m_Stars [i].transform.position;
				LeanTween.move (xpObj, m_TitleTxt.transform.position, .5f);
			}
			yield return new WaitForSeconds (0.5f);
			GameGenericSceneBase sceneBase = FindObjectOfType<GameGenericSceneBase> ();
			// Waits for the scene's XP animation to finish before the button appears. The title
			// position is passed as both positions.
			yield return StartCoroutine(sceneBase.ShowAddSemester (sceneBase.GetSceneCompleteXP(), m_TitleTxt.transform.position, m_TitleTxt.transform.position));
			m_VBtnObj.SetActive (true);
			m_VBtnObj.transform.localScale = Vector3.zero;
			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_16);
			LeanTween.scale (m_VBtnObj, Vector3.one * 1f, 1f).setEase (LeanTweenType.easeOutElastic);
			yield return new WaitForSeconds (1f);
			TallenorMainController.Instance.TouchEnable = true;
		}

		protected virtual void ShowPopup ()
		{
			if (m_NeedAudio)
				soundManagerPop.PlaySound (new List<string> { "showPopupAudio" }, TabTale.SoundLayer.Main, false);
			m_ScaleParent.transform.localScale = Vector3.zero;
			gameObject.SetActive (true);
			LeanTween.scale (m_ScaleParent, Vector3.one, mNormalAniTime)
				.setEase (LeanTweenType.easeInOutSine)
				.setIgnoreTimeScale (true)
				.setOnComplete (() => {
					OnShowFinished();
				});
		}

		private void ClosePopup()
		{
			// Setting the flag here makes HandleBackButtonPress ignore any press once a close has
			// started.
			handleBackEvent = true;
			LeanTween.scale (m_ScaleParent, Vector3.zero, .5f)
				.setEase (LeanTweenType.easeInBack)
				.setOnComplete (()=>{
					Destroy(gameObject);
				// Destroy takes effect at the end of the frame, so this dispatch in the same
				// callback still runs.
				popupCloseSignal.Dispatch (m_PopupKey);
				});
		}

		protected virtual void OnUIButtonClick (TallenorUINormalButton button)
		{
			// Click signals that arrive while this popup is inactive in the hierarchy are ignored.
			if (!this.gameObject.activeInHierarchy)
				return;

			if (button.UseButtonID)
				OnButtonClickWithButtonId (button.ButtonID);
			else
				OnButtonClickWithButtonName (button.ButtonKey);
		}

		protected virtual void OnButtonClickWithButtonId (TallenorUIButtonID buttonID)
		{
			switch (buttonID) {
			case TallenorUIButtonID.Popup_Close:
				CloseBtnClick();
				break;
			}
		}

		protected virtual void CloseBtnClick ()
		{
			// The panel scales out here, and then ClosePopup runs its own scale-out from zero
			// before destroying the popup. The back-button flag is not set until this first tween
			// completes.
			LeanTween.scale (m_ScaleParent, Vector3.zero, mNormalAniTime)
				.setEase (LeanTweenType.easeInOutSine)
				.setIgnoreTimeScale (true)
				.setOnComplete (() => {
					ClosePopup();
				});
		}

		protected virtual void OnButtonClickWithButtonName (string buttonName)
		{
		}

		public void SubscribeToBackButtonEvent()
		{
			backButtonService.AddListener (this);
		}

		public void UnSubscribeFromBackButtonEvent()
		{
			backButtonService.RemoveListener (this);
		}

		/// <summary>
		/// This method returns true on every path, so the back press is always consumed. It closes
		/// the popup only when no close is under way and touch is enabled, which means back is
		/// ignored during the star reveal.
		/// </summary>
		public bool HandleBackButtonPress()
		{
			if (handleBackEvent)
				return true;
			Debug.LogError ("~~~~~~~~~~~ : " + TallenorMainController.Instance.TouchEnable);
			if (!TallenorMainController.Instance.TouchEnable)
				return true;
			handleBackEvent = true;
			ClosePopup ();
			return true;
		}
	}
}
