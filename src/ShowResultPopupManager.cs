/*
 * Shows the result popup after a dance show. It scales the panel in, rolls three score bars and a
 * running total up at about 100 points per second, maps the total to a grade, reward XP and
 * sprite, and then plays the end effect. ClickScreen skips the roll by stopping the coroutine and
 * showing the final values at once. After that, a click or back press closes the popup only once
 * ShowEndEffect has set handleBackEvent. GetGrideSprite also writes the grade and show level into
 * shared models. ClosePopup scales the panel out, destroys it and dispatches the closed signal.
 */
using UnityEngine;
using System.Collections;
using Game;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;

public class ShowResultPopupManager : GameView, IBackButtonListener
{
	public GameObject uiMoveParent;

	public Image styleFillImage;
	public Text styleScoreText;
	int styleScoreVaule;

	public Image fitnessFillImage;
	public Text fitnessScoreText;
	int fitnessScoreVaule;

	public Image danceFillImage;
	public Text danceScoreText;
	int danceScoreVaule;

	public Image grideUiImage;
	public Text finalScoreText;
	public ParticleSystem winParticle;

	public GameObject closeBtn;
	public GameObject okBtn;

	/// <summary>
	/// Kept so that ClickScreen can stop the roll-up midway.
	/// </summary>
	Coroutine popupEffectCoro;
	/// <summary>
	/// Set once the final values are on screen. After that, clicks can only close the popup.
	/// </summary>
	bool showEndEffect = false;

    /// <summary>
    /// True only after the OK button has grown in. ClosePopup clears it, so a second click or back
    /// press during the close tween does nothing.
    /// </summary>
    bool handleBackEvent = false;

	/// <summary>
	/// Stays 10 until GetGrideSprite sets it from the grade.
	/// </summary>
	int rewardXpValue = 10;
    readonly string showScoreStoryKey = "showScoreStoryKey";
	[Inject]
	public TallenorPopupClosedSignal popupCloseSignal { get; set; }

    [Inject]
    public IBackButtonService backButtonService { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

	[Inject]
	public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public GameDialogueControl m_DialogueControl { get; set; }

    [Inject]
    public GameTaskStateModel taskStateModel { get; set; }

    protected override void OnRegister ()
    {
        base.OnRegister ();
        SubscribeToBackButtonEvent();
    }

    protected override void OnUnRegister ()
    {
        UnSubscribeFromBackButtonEvent();
        base.OnUnRegister ();
    }

    protected override void Start()
    {
        base.Start();

		closeBtn.SetActive (false);
		// The OK button starts at zero scale, and ShowEndEffect grows it back.
		okBtn.transform.localScale = Vector3.zero;

		popupEffectCoro = StartCoroutine (StartPopupEffect ());
	}

	IEnumerator StartPopupEffect()
	{
		globalData.SetContestScore(recordStateModel.ShowCompleteTimes);
		
		uiMoveParent.transform.localScale = Vector3.zero;
		grideUiImage.gameObject.SetActive (false);

		SetScoreToUi (styleFillImage, styleScoreText, 0);
		SetScoreToUi (fitnessFillImage, fitnessScoreText, 0);
		SetScoreToUi (danceFillImage, danceScoreText, 0);
		// The total text is drawn with a leading plus sign.
		SetScoreToUi (null, finalScoreText, 0, true);

		styleScoreVaule = globalData.GetShowStyleScore;

        fitnessScoreVaule = globalData.GetShowSkillScore(taskStateModel.recordDanceType);
        danceScoreVaule = globalData.GetShowPerformanceScore(taskStateModel.recordDanceType);

		int pTotalScoreValue = styleScoreVaule + fitnessScoreVaule + danceScoreVaule;

		LeanTween.scale (uiMoveParent, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (0.5f);

		closeBtn.SetActive (true);		

		// Parallel arrays let the loop roll up each bar in turn.
		int[] pScoreValues = new int[]{ styleScoreVaule, fitnessScoreVaule, danceScoreVaule };
		Image[] pScoreImages = new Image[]{ styleFillImage, fitnessFillImage, danceFillImage };
		Text[] pScoreTexts = new Text[]{ styleScoreText, fitnessScoreText, danceScoreText };

		int pFinalScoreValue = 0;
		float pFinalScoreFloat = 0;
		// The current bar and the total advance by the same step each frame. A 0.02 s frame adds 2
		// to both, and the total is clamped to the sum of the three.
		for (int i = 0; i < 3; i++)
		{
			int pTempValue = 0;
			float pTempFloat = 0;
			TallenorAudio.PlayOnTarget (gameObject, GameAudioData.scoreRolling, true);
			// A zero score skips the loop, but the rolling sound still starts and stops.
			while (pTempValue < pScoreValues[i])
			{
				yield return new WaitForEndOfFrame();
				float pAddSpeed = Time.deltaTime * 100;
				pTempFloat = Mathf.Clamp (pTempFloat + pAddSpeed, 0, pScoreValues[i]);
				pTempValue = (int)pTempFloat;
				SetScoreToUi (pScoreImages[i], pScoreTexts[i], pTempValue);
				pFinalScoreFloat = Mathf.Clamp (pFinalScoreFloat + pAddSpeed, 0, pTotalScoreValue);
				pFinalScoreValue = (int)pFinalScoreFloat;
				SetScoreToUi (null, finalScoreText, pFinalScoreValue, true);
			}
			TallenorAudio.StopOnTarget (gameObject);
		}

        // debug score
        if (DanceDebugPopup.Instance != null)
        {
            // A positive debug total replaces only the displayed total; the bars are not changed.
            if (DanceDebugPopup.Instance.GetFinalScore > 0)
            {
                pFinalScoreValue = DanceDebugPopup.Instance.GetFinalScore;
                SetScoreToUi(null, finalScoreText, pFinalScoreValue, true);
            }
        }

		yield return new WaitForEndOfFrame ();
        GameCenterData.Instance.SetReachShowScoreAchievements (pFinalScoreValue);

		yield return new WaitForSeconds (0.5f);

		// The grade index drops by one for every 40 points. 280 or more gives 0 (A+), 200 gives 2,
		// 100 gives 5, and anything below 40 gives 7.
		int pGradeIndex = Mathf.Clamp (7 - pFinalScoreValue / 40, 0, 7);
		showEndEffect = true;

		TallenorAudio.PlaySound("click_001");
		grideUiImage.gameObject.SetActive (true);
		// GetGrideSprite also sets rewardXpValue, showFinalGrade and LastShowLevel. ShowEndEffect
		// reads rewardXpValue, so this must run before it.
		grideUiImage.sprite = Resources.Load<Sprite> (GetGrideSprite (pGradeIndex));
		grideUiImage.SetNativeSize();
		grideUiImage.transform.localScale = Vector3.one * 3;
		LeanTween.scale (grideUiImage.gameObject, Vector3.one, 0.2f).setEase (LeanTweenType.easeInQuad);
        
		yield return new WaitForSeconds (0.2f);

		StartCoroutine (ShowEndEffect (pGradeIndex));
	}

	public void ClickScreen()
	{
		if (showEndEffect)
        {
            if (handleBackEvent)
            {
                ClosePopup();
            }
			return;
		}

		if (popupEffectCoro != null)
		{
			StopCoroutine (popupEffectCoro);
		}
		showEndEffect = true;
		TallenorAudio.StopOnTarget (gameObject);
		// StartPopupEffect runs synchronously inside Start up to its first yield, so the three
		// values are already set when a click arrives.
		int pFinalScoreValue = styleScoreVaule + fitnessScoreVaule + danceScoreVaule;

        // debug score
        if (DanceDebugPopup.Instance != null)
        {
            if (DanceDebugPopup.Instance.GetFinalScore > 0)
            {
                pFinalScoreValue = DanceDebugPopup.Instance.GetFinalScore;
                SetScoreToUi(null, finalScoreText, pFinalScoreValue, true);
            }
        }

		SetScoreToUi (styleFillImage, styleScoreText, styleScoreVaule);
		SetScoreToUi (fitnessFillImage, fitnessScoreText, fitnessScoreVaule);
		SetScoreToUi (danceFillImage, danceScoreText, danceScoreVaule);
		SetScoreToUi (null, finalScoreText, pFinalScoreValue, true);
		GameCenterData.Instance.SetReachShowScoreAchievements (pFinalScoreValue);

		// Uses the same grade mapping as the animated path, but shows the badge at once with no
		// scale tween.
		int pGradeIndex = Mathf.Clamp (7 - pFinalScoreValue / 40, 0, 7);
		grideUiImage.gameObject.SetActive (true);
		grideUiImage.sprite = Resources.Load<Sprite> (GetGrideSprite (pGradeIndex));

		StartCoroutine (ShowEndEffect (pGradeIndex));
	}

	IEnumerator ShowEndEffect(int pGrade)
	{
		// Grades 0 to 2 (A+ to B+) get fireworks.
		if (pGrade < 3 && winParticle != null)
		{
			winParticle.Play (true);
			TallenorAudio.PlaySound("sound_effect/firework");
		}

		yield return new WaitForSeconds (0.5f);

		GameGLDData pGldData = TallenorRoot.GetInstance<GameGLDData>();
		int pAddXp = pGldData.m_EpisodePlanData.m_LevelProgressionXP_Show;
		// Passes the grade-based XP and the positions of the total text and the grade badge, and
		// waits until that display finishes.
		yield return StartCoroutine(ShowSceneManager.instance.ShowAddSemester(rewardXpValue,
            finalScoreText.transform.position, grideUiImage.transform.position));
		
		TallenorAudio.PlaySound(TallenorAudioID.Button_Click_16);

		LeanTween.scale (okBtn, Vector3.one, 1f).setEase (LeanTweenType.easeOutElastic);
		yield return new WaitForSeconds(1f);
        // Only from here can a click or back press close the popup.
        handleBackEvent = true;
	}

	public void ClosePopup()
	{
        handleBackEvent = false;
		LeanTween.scale (uiMoveParent, Vector3.zero, 0.5f).setEase (LeanTweenType.easeInBack).setOnComplete(()=>{
			Destroy(gameObject);
			popupCloseSignal.Dispatch("ShowResultPopup");
		});
	}

	void SetScoreToUi(Image pImage, Text pText, int pValue, bool pWithSign = false)
	{
		if (pImage != null)
		{
			// 100 points is a full bar; 45 gives 0.45. The fill amount cannot go above 1, so
			// scores over 100 show a full bar.
			pImage.fillAmount = pValue / 100.0f;
		}

		if (pText != null)
		{
			if (pWithSign)
			{
				pText.text = '+' + pValue.ToString();
			}
			else
			{
				pText.text = pValue.ToString();
			}
		}
	}

	string GetGrideSprite(int pGrideIndex)
	{
		string pSpriteName = string.Empty;
		// Indexes 0 to 2 give 40 XP, 3 and 4 give 30, 5 gives 20, and 6 or above gives 10.
		switch (pGrideIndex)
		{
		case 0:
			pSpriteName = "show_a01";
			rewardXpValue = 40;
			globalData.showFinalGrade = "A+";
			break;
		case 1:
			pSpriteName = "show_a";
			rewardXpValue = 40;
			globalData.showFinalGrade = "A";
			break;
		case 2:
			pSpriteName = "show_b01";
			rewardXpValue = 40;
			globalData.showFinalGrade = "B+";
			break;
		case 3:
			pSpriteName = "show_b";
			rewardXpValue = 30;
			globalData.showFinalGrade = "B";
			break;
		case 4:
			pSpriteName = "show_b02";
			rewardXpValue = 30;
			globalData.showFinalGrade = "B-";
			break;
		case 5:
			pSpriteName = "show_c";
			rewardXpValue = 20;
			globalData.showFinalGrade = "C";
			break;
		case 6:
			pSpriteName = "show_c01";
			rewardXpValue = 10;
			globalData.showFinalGrade = "C-";
			break;
		default:
			pSpriteName = "show_d";
			rewardXpValue = 10;
			globalData.showFinalGrade = "D";
			break;
		}
		// Stored as one-based, so index 0 (A+) is saved as 1.
		recordStateModel.LastShowLevel = pGrideIndex + 1;
		return pSpriteName;
	}

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    /// <summary>
    /// Always returns true, so every back press is consumed. It closes the popup only after the end
    /// effect has finished and touch input is enabled.
    /// </summary>
    public bool HandleBackButtonPress()
    {
        if (!handleBackEvent)
        {
            return true;
        }
        if (!TallenorMainController.Instance.TouchEnable)
        {
            return true;
        }
        ClosePopup();
        return true;
    }
}
