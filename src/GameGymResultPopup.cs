/*
 * Shows the gym result popup. On Start it styles the title from gameGlobalData.gymStars and scales
 * the popup in. When that tween completes, ShowResult reveals the earned stars, flies XP stars to
 * the title, waits for the scene's XP animation and then pops in the confirm button. Touch input
 * is off for that whole sequence and back presses are ignored until it ends. Closing, by the
 * Popup_Close button or by the back button, ends in ClosePopup: it shrinks the popup, destroys it
 * and dispatches popupCloseSignal with m_PopupKey.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Game;

public class GameGymResultPopup : GameView, IBackButtonListener
{
	[SerializeField]
	GameObject m_ScaleParent;
	[SerializeField]
	string m_PopupKey;

	[Inject] public GymData gymData { get; set; }
	[Inject] public GameGlobalData gameGlobalData { get; set; }

	[SerializeField]
	GameObject[]	m_Stars;

	[SerializeField]
	Text m_TitleTxt;
	[SerializeField]
	GameObject m_VBtnObj;
	[SerializeField]
	protected float mNormalAniTime = .5f;
	[SerializeField]
	protected bool m_NeedAudio = true;

	[Inject] public GameRecordStateModel	recordStateModel						{ get; set; }
	[Inject] public TallenorPopupClosedSignal	popupCloseSignal						{ get; set; }
	[Inject] public IBackButtonService		backButtonService						{ get; set; }
	[Inject] public SoundManager soundManagerPop { get; set; }

	[Inject] public TallenorUIButtonClickSignal	uiButtonClickSignal						{ get; set; }

	/// <summary>
	/// Subscribes to UI clicks and back presses; RemoveListeners undoes both before the base
	/// cleanup.
	/// </summary>
	protected override void AddListeners()
	{
		base.AddListeners();
		uiButtonClickSignal.AddListener(OnUIButtonClick);
		SubscribeToBackButtonEvent();
	}

	protected override void RemoveListeners()
	{
		uiButtonClickSignal.RemoveListener(OnUIButtonClick);
		UnSubscribeFromBackButtonEvent();
		base.RemoveListeners();
	}

	protected override void Start ()
	{
		base.Start();
		Init ();
		ShowPopup();
	}

	/// <summary>
	/// A value of 3 gives the "amazing" title and 2 gives "nicework"; any other value, including 0
	/// or more than 3, falls through to "goodtry". The Outline then copies whichever colour was
	/// chosen.
	/// </summary>
	void Init() {
		if (gameGlobalData.gymStars == 3) {
			m_TitleTxt.color = new Color(1f, 0f/255f, 73f/255f);
			m_TitleTxt.text = GameLocalization.Get("txt_result_amazing");
		} else if (gameGlobalData.gymStars == 2) {
			m_TitleTxt.color = new Color(146f/255f, 211f/255f, 0f/255f);
			m_TitleTxt.text = GameLocalization.Get("txt_result_nicework");
		} else {
			m_TitleTxt.color = new Color(0f/255f, 177f/255f, 255f/255f);
			m_TitleTxt.text = GameLocalization.Get("txt_result_goodtry");
		}
		m_TitleTxt.transform.GetComponent<Outline>().effectColor = m_TitleTxt.color;
	}

	void OnShowFinished(){
		StartCoroutine(ShowResult());
	}

	IEnumerator ShowResult(){
		// Touch stays off until the last line of this coroutine, so HandleBackButtonPress ignores
		// back presses for the whole sequence.
		TallenorMainController.Instance.TouchEnable = false;

		if (gameGlobalData.gymStars == 1) {
			TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_GYM_Star_A, false);
		} else if(gameGlobalData.gymStars == 2) {
			TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_GYM_Star_B, false);
		} else if(gameGlobalData.gymStars == 3) {
			TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_GYM_Star_C, false);
		}
		for (int i = 0; i < gameGlobalData.gymStars; i++) {//老师给几颗星星
			if (i < m_Stars.Length) {
				// Each star starts at 3x scale and eases back to 1 over 0.3 s; the equal wait lets
				// its sparkle play once it lands, so three stars take about 0.9 s.
				m_Stars[i].transform.localScale = Vector3.one * 3;
				m_Stars[i].SetActive(true);
				LeanTween.scale(m_Stars[i], Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
				yield return new WaitForSeconds (0.3f);
				TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07, false);
				m_Stars[i].GetComponentInChildren<ParticleSystem>().Play();
			}
		}

		// Fireworks play only for three or more stars.
		if(gameGlobalData.gymStars > 2)
		{
			transform.Find("Puppy_fireworks_001").GetComponent<ParticleSystem>().Play(true);
			TallenorAudio.PlaySound("sound_effect/firework", false);
		}

		// Spawns one XP star per earned star at that star's position and moves it to the title
		// over 0.5 s, which the following wait matches.
		for (int i = 0; i < gameGlobalData.gymStars; i++) {
			GameObject star = TallenorLoad.Instantiate ("XPStar", m_ScaleParent.transform, TallenorLoad.TransStayOption.Non);
			star.transform.position = m_Stars[i].transform.position;
			LeanTween.move (star, m_TitleTxt.transform.position, .5f);
		}
		yield return new WaitForSeconds(0.5f);

		var sceneBase = FindObjectOfType<GameGenericSceneBase>();
		// Yielding on StartCoroutine holds the popup here until the scene's XP animation has
		// finished.
		yield return StartCoroutine(sceneBase.ShowAddSemester(sceneBase.GetSceneCompleteXP(), m_TitleTxt.transform.position, m_TitleTxt.transform.position));
		m_VBtnObj.SetActive (true);
		// Starts the button at zero scale so the elastic tween grows it to full size over 1 s;
		// touch returns after that second.
		m_VBtnObj.transform.localScale = Vector3.zero;

		TallenorAudio.PlaySound(TallenorAudioID.Button_Click_16, false);
		LeanTween.scale(m_VBtnObj, Vector3.one * 1f, 1).setEase(LeanTweenType.easeOutElastic);
		yield return new WaitForSeconds(1f);
		TallenorMainController.Instance.TouchEnable = true;
	}

	protected virtual void ShowPopup()
	{
		if (m_NeedAudio) {
			soundManagerPop.PlaySound(new List<string>{"showPopupAudio"}, SoundLayer.Main, false);
		}
		m_ScaleParent.transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
		// The tween ignores time scale, so it runs even while Time.timeScale is 0; ShowResult
		// starts only from its completion callback.
		LeanTween.scale(m_ScaleParent, Vector3.one, mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(delegate() {
			OnShowFinished();
		});
	}

	/// <summary>
	/// Set once closing starts, so a later back press returns early instead of starting a second
	/// close.
	/// </summary>
	bool handleBackEvent;
	void ClosePopup()
	{
		handleBackEvent = true;
		LeanTween.scale(m_ScaleParent, Vector3.zero, .5f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate() {
			Destroy(gameObject);
			popupCloseSignal.Dispatch(m_PopupKey);
		});
	}

	protected virtual void OnUIButtonClick(TallenorUINormalButton button)
	{
		// Every popup receives this shared signal, so one that is inactive in the hierarchy
		// ignores the click.
		if(!gameObject.activeInHierarchy) return;
		if(button.UseButtonID)
			OnButtonClickWithButtonId(button.ButtonID);
		else
			OnButtonClickWithButtonName(button.ButtonKey);
	}

	protected virtual void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
	{
		switch(buttonID)
		{
		case TallenorUIButtonID.Popup_Close:
			CloseBtnClick ();
			break;
		}
	}

	protected virtual void CloseBtnClick()
	{
		// Shrinks the popup, then hands over to ClosePopup, which sets handleBackEvent and runs
		// its own tween before destroying.
		LeanTween.scale(m_ScaleParent, Vector3.zero, mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(delegate() {
			ClosePopup();
	     });
	}

	protected virtual void OnButtonClickWithButtonName(string buttonName)
	{}

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
		// Every branch returns true, so each back press counts as handled even when nothing
		// happens.
		if(handleBackEvent) return true;
		Debug.LogError("~~~~~~~~~~~ : " + TallenorMainController.Instance.TouchEnable);
		if(!TallenorMainController.Instance.TouchEnable) return true;
		handleBackEvent = true;
		ClosePopup();
		return true;
    }
}
