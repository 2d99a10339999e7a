/*
 * Runs the end-of-scene reward popup. It adds a star to the scene's record and plays an animation
 * in which a skill icon falls in, flies to its profile slot, and fills that slot's progress bar up
 * to the new level. OnRegister updates the persisted counters. Start finds the star UI and
 * cameras, then starts ProcessEffect, which writes the new level and progress to recordStateModel
 * before animating from the old values. The popup closes at the end of ProcessEffect, or earlier
 * if endSceneSignal fires and stops the coroutine; either way it closes the AppModalView and
 * dispatches finishedStarCompleteSignal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using Game;
using ZenmeNia;
using UnityEngine.UI;
using ValdeTix;

public class GameFinishedStarView : GameView
{
	[Inject]
	public SoundManager			soundManager 					{ get; set; }

	[Inject]
	public GameGlobalData		GlobalData 						{ get; set; }

	[Inject]
	public GameRecordStateModel recordStateModel 				{ get; set; }

	[Inject]
	public EndSceneSignal	    endSceneSignal	                { get; set; }

	[Inject]
	public FinishedStarCompleteSignal	finishedStarCompleteSignal	{ get; set; }

	[Inject]
	public ProgressData 		progressData					{ get; set; }

	/// <summary>
	/// Found by the name "statesIcon" in Start. It is the on-screen star the flying objects start
	/// from.
	/// </summary>
	GameObject starUI;
	Camera uiCamera;
	Camera popupUICamera;
	public GameObject flyStarUI;
	public GameObject profileUI;
	float timeCount = 0f;
	Vector3 recordScale;
	public GameObject[] profileIcons;
	public ParticleSystem[] profileParticles;
	public GameObject[] flyIconUIs;
	/// <summary>
	/// Picked per scene from flyIconUIs in ProcessEffect; scenes outside the switch leave it unset
	/// and skip both fly branches.
	/// </summary>
	GameObject flyIconUI;
	public Color changeColor;
	public GameObject shiledImage;
	/// <summary>
	/// Star count read before OnRegister increments it, so the progress bar animation starts from
	/// the old value.
	/// </summary>
	int curStarNum;
	public GameObject[] scaleParents;
	public Image[] flashImages;
  
	/// <summary>
	/// Kept so onEndSceneEvent can stop the animation before closing the popup itself.
	/// </summary>
	Coroutine effectCoro;

    GameGLDData gameGLDData;
    GameDanceStudioData danceStudioData;

	#region implemented abstract members of View

	protected override void OnRegister ()
	{
		base.OnRegister ();
		// Parks every fly icon 1000 units above its parent until ProcessEffect places the one for
		// the current scene.
		for (int i = 0; i < flyIconUIs.Length; i++)
        {
			flyIconUIs[i].transform.localPosition = Vector3.up * 1000;
        }
		endSceneSignal.AddListener (onEndSceneEvent);
		shiledImage.SetActive (false);
        // The completed-after-max counter only moves in unlocked scenes other than Map, Contest
        // and CoverPage, and only after the first-time flow is done.
        if (!GlobalData.IsSceneLock(GlobalData.CurSceneID) && GlobalData.CurSceneID != TallenorSceneID.Map && GlobalData.CurSceneID != TallenorSceneID.Contest && GlobalData.CurSceneID != TallenorSceneID.CoverPage && GlobalData.FirstTimeFlowFinished)
        {
			TallenorStoreID unlimitedTicketsID = TallenorStoreID.UnlimitedTickets;
            // Counts only when the star count is already at max (for example currentStar 3 of
            // maxStar 3) and unlimited tickets are not owned; the stored int is read, incremented
            // and written back.
            if (recordStateModel.currentStar >= recordStateModel.maxStar && !GlobalData.IsPurchased(unlimitedTicketsID))
            {
                Debug.LogError("ss\t2");
                int needValue = recordStateModel.GetInt("Scenes_completed_after_3stars_reached");
                needValue++;
                recordStateModel.SetData("Scenes_completed_after_3stars_reached", needValue);
            }
        }

        // Captured before the increment below, so ProcessEffect can show the bar going from the
        // old count.
        curStarNum = recordStateModel.currentStar;

        // Contest scenes earn no star. The clamp keeps the count at the cap: 2 of 3 becomes 3, and
        // 3 of 3 stays 3.
        if(GlobalData.CurSceneID != TallenorSceneID.Contest)
        {
            recordStateModel.currentStar = Mathf.Clamp(recordStateModel.currentStar + 1, 0, recordStateModel.maxStar);
            progressData.AddSceneFinishStar(GlobalData.CurSceneID);
        }

	}

    protected override void OnUnRegister()
    {
        endSceneSignal.RemoveListener(onEndSceneEvent);
        base.OnUnRegister();
    }

    private void onEndSceneEvent(TallenorSceneID pSceneId)
    {
        // Unsubscribes here as well, so a second end-scene dispatch cannot close the popup or
        // dispatch completion again.
        endSceneSignal.RemoveListener(onEndSceneEvent);
		// Stops the animation first; otherwise ProcessEffect would later close and dispatch a
		// second time.
		if(effectCoro != null)
			StopCoroutine(effectCoro);
		GetComponent<AppModalView> ().Close ();
		finishedStarCompleteSignal.Dispatch ();
    }

    private void ShowStarEffect()
    {
        effectCoro = StartCoroutine(ProcessEffect());
    }

    protected override void Start ()
	{
        base.Start();
		// Must be set before ProcessEffect runs, because every skill case reads m_LevelGLDData
		// from it.
		gameGLDData = TallenorRoot.GetInstance<GameGLDData>(null);
		starUI = GameObject.Find ("statesIcon");
		// The star's own canvas camera, used below to turn its position into screen space.
		uiCamera = starUI.GetComponentInParent<Camera> ();
		recordScale = starUI.transform.localScale;
		popupUICamera = GameObject.Find ("DialogCanvas Camera").GetComponent<Camera> () ;
        ShowStarEffect();
	}

	IEnumerator ProcessEffect()
	{	
		// Fills all five bars and level labels with the stored values before the switch changes
		// one of them. Index order is fitness, ballet, hiphop, jazz, latin, and every per-skill
		// array must follow it.
		profileFillUIs [0].GetComponent<Image> ().fillAmount = recordStateModel.fitnessProgress;
		levelTexts [0].text = "LV." + recordStateModel.fitnessLevel.ToString ();
		
		profileFillUIs [1].GetComponent<Image> ().fillAmount = recordStateModel.danceBalletProgress;
		levelTexts [1].text = "LV." + recordStateModel.danceBalletLevel.ToString ();

		profileFillUIs [2].GetComponent<Image> ().fillAmount = recordStateModel.danceHiphopProgress;
		levelTexts [2].text = "LV." + recordStateModel.danceHiphopLevel.ToString ();

		profileFillUIs [3].GetComponent<Image> ().fillAmount = recordStateModel.danceJazzProgress;
		levelTexts [3].text = "LV." + recordStateModel.danceJazzLevel.ToString ();

		profileFillUIs [4].GetComponent<Image> ().fillAmount = recordStateModel.danceLatinProgress;
		levelTexts [4].text = "LV." + recordStateModel.danceLatinLevel.ToString ();

		// The progress bar starts at local x -130, the same spot it slides back to at the end of
		// the star branch.
		Vector3 pOldPos = progressBarUI.transform.localPosition;
		pOldPos.x = -130f;
		progressBarUI.transform.localPosition = pOldPos;

        GameObject pFillUI = null;
		GameObject pEndPosUI = null;
        int pCurIndex = -1;
        Text pLevelText = null;
        GameObject pScaleParent = null;
        Image pFlashImage = null;

        // Progress values whose whole part counts levels. For example, 1.3 means one level gained
        // plus 0.3 of the next.
        float pFromValue = 0f;
        float pToValue = 1f;

        // Level before this scene's gain; the fill tween adds whole parts of its value to it for
        // the label.
        int pCurLevel = 1;

        // Jazz and Latin clear pFlyStar and take the icon-only branch. Scenes outside the switch
        // have no style icon and clear pFlyIcon, so neither fly effect runs.
        bool pFlyStar = true ;
        bool pFlyIcon = true ;

		switch(GlobalData.CurSceneID)
		{
		// Gym scales its gain by GlobalData.gymStars, while the dance cases use the studio's
		// m_CurStarCount.
		case TallenorSceneID.Gym:
			pEndPosUI = profileIcons[0];
			flyIconUI = flyIconUIs[0];
			pFillUI = profileFillUIs[0];
        	pLevelText = levelTexts[0];
		    pScaleParent = scaleParents[0];
		    pFlashImage = flashImages[0];
            pCurIndex = 0;

            pCurLevel = recordStateModel.fitnessLevel;
            pFromValue = recordStateModel.fitnessProgress;
            // Worked example: stored progress 0.8 plus a gain of 0.5 gives 1.3. The record keeps
            // 0.3 and the level rises by 1, and a gain of 2 or more adds several levels at once.
            pToValue = pFromValue + gameGLDData.m_LevelGLDData.GetProgressGained(GlobalData.gymStars, pCurLevel);
            recordStateModel.fitnessProgress = pToValue % 1f;
            recordStateModel.fitnessLevel += Mathf.FloorToInt(pToValue);
			break;
		case TallenorSceneID.DanceStudioBallet:
			pEndPosUI = profileIcons[1];
			flyIconUI = flyIconUIs[1];
			pFillUI = profileFillUIs [1];
			pLevelText = levelTexts[1];
			pScaleParent = scaleParents[1];
			pFlashImage = flashImages[1];
            pCurIndex = 1;

            pCurLevel = recordStateModel.danceBalletLevel;
            pFromValue = recordStateModel.danceBalletProgress;
			// Fetched per dance case because only those scenes need the studio's current star
			// count.
			danceStudioData = TallenorRoot.GetInstance<GameDanceStudioData>(null);
			pToValue = pFromValue + gameGLDData.m_LevelGLDData.GetProgressGained(danceStudioData.m_CurStarCount, pCurLevel);
            recordStateModel.danceBalletProgress = pToValue % 1f;
            recordStateModel.danceBalletLevel += Mathf.FloorToInt(pToValue);
            Debug.LogError("danceBalletLevel is : " + recordStateModel.danceBalletLevel);
			// Reports the new ballet level to the skill-level achievements, as the other dance
			// cases do for theirs.
			GameCenterData.Instance.SetReachSkillLevelAchievements(recordStateModel.danceBalletLevel);
			break;
		case TallenorSceneID.DanceStudioHiphop:
			pEndPosUI = profileIcons[2];
			flyIconUI = flyIconUIs[2];
			pFillUI = profileFillUIs [2];
			pLevelText = levelTexts[2];
			pScaleParent = scaleParents[2];
			pFlashImage = flashImages[2];
            pCurIndex = 2;

            pCurLevel = recordStateModel.danceHiphopLevel;
            pFromValue = recordStateModel.danceHiphopProgress;
			danceStudioData = TallenorRoot.GetInstance<GameDanceStudioData>(null);
			pToValue = pFromValue + gameGLDData.m_LevelGLDData.GetProgressGained(danceStudioData.m_CurStarCount, pCurLevel);
            recordStateModel.danceHiphopProgress = pToValue % 1f;
            recordStateModel.danceHiphopLevel += Mathf.FloorToInt(pToValue);
			GameCenterData.Instance.SetReachSkillLevelAchievements(recordStateModel.danceHiphopLevel);
			break;	
		case TallenorSceneID.DanceStudioJazz:
			pEndPosUI = profileIcons[3];
			flyIconUI = flyIconUIs[3];
			pFillUI = profileFillUIs [3];
			pLevelText = levelTexts[3];
			pScaleParent = scaleParents[3];
			pFlashImage = flashImages[3];
            pCurIndex = 3;

            pCurLevel = recordStateModel.danceJazzLevel;
            pFromValue = recordStateModel.danceJazzProgress;
			danceStudioData = TallenorRoot.GetInstance<GameDanceStudioData>(null);
			pToValue = pFromValue + gameGLDData.m_LevelGLDData.GetProgressGained(danceStudioData.m_CurStarCount, pCurLevel);
            recordStateModel.danceJazzProgress = pToValue % 1f;
            recordStateModel.danceJazzLevel += Mathf.FloorToInt(pToValue);
			GameCenterData.Instance.SetReachSkillLevelAchievements(recordStateModel.danceJazzLevel);
			pFlyStar = false ;
			break;
		case TallenorSceneID.DanceStudioLatin:
			pEndPosUI = profileIcons[4];
			flyIconUI = flyIconUIs[4];
			pFillUI = profileFillUIs [4];
			pLevelText = levelTexts[4];
			pScaleParent = scaleParents[4];
			pFlashImage = flashImages[4];
            pCurIndex = 4;

            pCurLevel = recordStateModel.danceLatinLevel;
            pFromValue = recordStateModel.danceLatinProgress;
			danceStudioData = TallenorRoot.GetInstance<GameDanceStudioData>(null);
			pToValue = pFromValue + gameGLDData.m_LevelGLDData.GetProgressGained(danceStudioData.m_CurStarCount, pCurLevel);
            recordStateModel.danceLatinProgress = pToValue % 1f;
            recordStateModel.danceLatinLevel += Mathf.FloorToInt(pToValue);
			GameCenterData.Instance.SetReachSkillLevelAchievements(recordStateModel.danceLatinLevel);
			pFlyStar = false ;
			break;
		// Unknown scenes get no icon, so both branches below are skipped and the popup closes at
		// once.
		default:
			pFlyIcon = false ;
			break;
		}
		// Gym, ballet and hiphop show both the flying star and the icon.
		if(pFlyStar && pFlyIcon)
        {
			// The profile panel starts hidden at local x -500 and slides in later.
			pOldPos = profileUI.transform.localPosition;
			pOldPos.x = -500f;
			profileUI.transform.localPosition = pOldPos;
			ProgressBarControl pBarContrl = progressBarUI.GetComponent<ProgressBarControl> ();
			// Shown with the pre-increment count so the bar can animate up to the new star.
			pBarContrl.updateStatus (curStarNum, recordStateModel.maxStar);
			curStarNum = Mathf.Clamp (curStarNum + 1, 0, recordStateModel.maxStar);


			// Resets the star to its recorded scale; the icon-only branch shrinks it to zero
			// instead.
			starUI.transform.localScale = recordScale;
			// Goes through screen space to map the star from its canvas camera into the popup
			// camera's world, so the fly objects appear on top of it.
			Vector3 pStartPos = uiCamera.WorldToScreenPoint (starUI.transform.position);
            pStartPos = popupUICamera.ScreenToWorldPoint(pStartPos);
            flyStarUI.transform.position = pStartPos;
            flyIconUI.transform.position = pStartPos;
			Transform pShineParticleTrans = flyStarUI.transform.Find ("Particle System - Star");
			// The shine particle is optional; if the child is missing, the burst and its sound are
			// both skipped.
			ParticleSystem pShineParticle = pShineParticleTrans == null ? null: pShineParticleTrans.GetComponent<ParticleSystem> ();
			if (pShineParticle != null)
            {
				pShineParticle.Play ();
				TallenorAudio.PlaySound (GameAudioData.burstAppear, false);
			}

			// Both lighting children start at zero scale and grow in after the fall.
			Transform pLightTrans = flyStarUI.transform.Find ("GiftLighting");
			pLightTrans.localScale = Vector3.zero;
	
			Transform pIconLightTrans = flyIconUI.transform.Find ("GiftLighting");
			pIconLightTrans.localScale = Vector3.zero;

			float pDir = flyStarUI.transform.localPosition.x > -100 ? 1f : -1f;
			float pFallTime = 1f ;

			TallenorAudio.PlaySound(GameAudioData.skillIconFall,false);

			// The icon drops to local y -28 with a bounce while drifting to x 100, both over
			// pFallTime (1 s).
			LeanTween.moveLocalY(flyIconUI, -28f, pFallTime).setEase(LeanTweenType.easeOutBounce);
			LeanTween.moveLocalX(flyIconUI, 100, pFallTime);

			// Together with the 0.4 s wait this lets the 1 s fall finish. The lights then grow 0.1
			// s later over 0.3 s, and the next waits (0.7 s + 0.01 s) hold them before the fly
			// step.
			yield return new WaitForSeconds(pFallTime - 0.4f);

			yield return new WaitForSeconds(0.4f) ;

			float pShowLightTime = 0.1f;

			yield return new WaitForSeconds(pShowLightTime) ;

			LeanTween.scale(pLightTrans.gameObject, Vector3.one , 0.3f) ;
			LeanTween.scale(pIconLightTrans.gameObject, Vector3.one , 0.3f) ;

			yield return new WaitForSeconds(pFallTime - pShowLightTime - 0.2f) ;

            yield return new WaitForSeconds(0.01f) ;

			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_06);


			float pFlyTime = 0.65f;

			LeanTween.scale(pLightTrans.gameObject, Vector3.zero , pFlyTime * 0.8f) ;
			// The panel slides to x 0 over 0.3 s. The 0.35 s wait lets it settle before the icon
			// flies to pEndPosUI's world position, which is read after the wait.
			LeanTween.moveLocalX (profileUI, 0f, 0.3f).setEase(LeanTweenType.easeOutBack);

			yield return new WaitForSeconds(0.35f) ;

            if (pEndPosUI != null)
            {
				// Particle 0 trails the icon to the slot, and particle 1 bursts at the slot on
				// arrival.
				profileParticles[0].transform.position = flyIconUI.transform.position;
				profileParticles[0].Play ();
				LeanTween.move(profileParticles[0].gameObject, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(pIconLightTrans.gameObject, Vector3.zero , pFlyTime * 0.8f) ;
				LeanTween.move(flyIconUI, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(flyIconUI, Vector3.one * 0.55f, pFlyTime);
            }

			yield return new WaitForSeconds(pFlyTime) ;

			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_03);
			flyIconUI.SetActive (false);
			profileParticles[0].Stop ();
            if (pEndPosUI != null)
            {
                profileParticles[1].transform.position = pEndPosUI.transform.position;
				profileParticles[1].Play ();
				Animation pProfileUIAni = pEndPosUI.GetComponent<Animation>();
				if(pProfileUIAni != null)
					pProfileUIAni.Play ();
				TallenorAudio.PlaySound (TallenorAudioID.Button_Click_03);
            }

			yield return new WaitForSeconds(0.4f) ;

			if (pFillUI != null)
            {
				PlayFillEffect(pScaleParent, pFlashImage);
				Image pFillUIImage = pFillUI.GetComponent<Image>();
				// Worked example: tweening 0.8 to 1.3 over 0.6 s, the fill runs 0.8 to 1, wraps,
				// and runs 0 to 0.3. The label switches from LV.pCurLevel to pCurLevel + 1 when f
				// passes 1.
				LeanTween.value(gameObject, pFromValue, pToValue, 0.6f).setOnUpdate((float f)=>{
					// Called every frame, but the isScaleTweening guard ignores calls while a
					// pulse is still running.
					PlayFillEffect(pScaleParent, pFlashImage);
					pFillUIImage.fillAmount = f % 1f;
					int pTempLevel = pCurLevel + Mathf.FloorToInt(f);
					if(pLevelText != null)
						pLevelText.text = "LV." + pTempLevel.ToString();
				});

				// A 0.7 s wait, a little longer than the 0.6 s tween, so the fill finishes before
				// the panel leaves.
				yield return new WaitForSeconds(0.7f) ;
			}

			// The panel and progress bar slide back out together before the popup closes.
			LeanTween.moveLocalX (profileUI, -500f, 0.3f).setEase(LeanTweenType.easeInBack);
			LeanTween.moveLocalX (progressBarUI, -130f, 0.3f).setEase(LeanTweenType.easeInBack);
			yield return new WaitForSeconds(0.3f) ;
        }
        else if(!pFlyStar && pFlyIcon)
		{
			pOldPos = profileUI.transform.localPosition;
			pOldPos.x = -500f;
			profileUI.transform.localPosition = pOldPos;
			starUI.transform.localScale = Vector3.zero;
			Vector3 pStartPos = uiCamera.WorldToScreenPoint (starUI.transform.position);
			pStartPos = popupUICamera.ScreenToWorldPoint(pStartPos);
			flyStarUI.SetActive (false);
			flyIconUI.transform.position = pStartPos;
			
			Transform pIconLightTrans = flyIconUI.transform.Find ("GiftLighting");
			pIconLightTrans.localScale = Vector3.zero;
			
			float pFallTime = 1f ;
			
			// onIconFallUpdate adds click sounds each frame once the bouncing icon is at or below
			// local y 5.
			LeanTween.moveLocalY(flyIconUI, -28f, pFallTime).setEase(LeanTweenType.easeOutBounce).setOnUpdate(onIconFallUpdate);
			LeanTween.moveLocalX(flyIconUI, 100, pFallTime);
			
			TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06,false);
			
			float pShowLightTime = 0.1f;
			
			yield return new WaitForSeconds(pShowLightTime) ;
			LeanTween.scale(pIconLightTrans.gameObject, Vector3.one , 0.3f) ;
			
			// 0.1 s plus this 0.71 s lets the 1 s fall end before the panel slides in.
			yield return new WaitForSeconds(pFallTime - pShowLightTime - 0.2f + 0.01f) ;
			
			float pFlyTime = 0.65f;
			
			LeanTween.moveLocalX (profileUI, 0f, 0.3f).setEase(LeanTweenType.easeOutBack);
			
			yield return new WaitForSeconds(0.35f) ;

			TallenorAudio.PlaySound (GameAudioData.burstAppear, false); 

			if (pEndPosUI != null)
			{
				profileParticles[0].transform.position = flyIconUI.transform.position;
				profileParticles[0].Play ();
				LeanTween.move(profileParticles[0].gameObject, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(pIconLightTrans.gameObject, Vector3.zero , pFlyTime * 0.8f) ;
				LeanTween.move(flyIconUI, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(flyIconUI, Vector3.one * 0.55f, pFlyTime);
			}
			
			yield return new WaitForSeconds(pFlyTime) ;
			
			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_03);
			flyIconUI.SetActive (false);
			profileParticles[0].Stop ();
			if (pEndPosUI != null)
			{
				profileParticles[1].transform.position = pEndPosUI.transform.position;
				profileParticles[1].Play ();
				Animation pProfileUIAni = pEndPosUI.GetComponent<Animation>();
				if(pProfileUIAni != null)
					pProfileUIAni.Play ();
				TallenorAudio.PlaySound (TallenorAudioID.Button_Click_06);
			}
			
			yield return new WaitForSeconds(0.4f) ;
			
			if (pFillUI != null)
			{
				PlayFillEffect(pScaleParent, pFlashImage);
				Image pFillUIImage = pFillUI.GetComponent<Image>();
				LeanTween.value(gameObject, pFromValue, pToValue, 0.6f).setOnUpdate((float f)=>{
					PlayFillEffect(pScaleParent, pFlashImage);
					pFillUIImage.fillAmount = f % 1f;
					int pTempLevel = pCurLevel + Mathf.FloorToInt(f);
					if(pLevelText != null)
						pLevelText.text = "LV." + pTempLevel.ToString();
				});
				
				yield return new WaitForSeconds(0.7f) ;
			}
			
			LeanTween.moveLocalX (profileUI, -500f, 0.3f).setEase(LeanTweenType.easeInBack);
			yield return new WaitForSeconds(0.3f) ;
		}
		
		// Normal end path; onEndSceneEvent does the same close and dispatch when the scene ends
		// first.
		GetComponent<AppModalView> ().Close ();
        finishedStarCompleteSignal.Dispatch();
	}

	/// <summary>
	/// Removes the star's Button so it cannot be clicked again, and resets timeCount.
	/// </summary>
	void onStarClicked()
	{
		Button pStarButton = flyStarUI.GetComponent<Button> ();
		if (pStarButton != null)
			Destroy (pStarButton);
		timeCount = 0f;
	}

	/// <summary>
	/// Plays a click on every call once the flying star is at or below local y 5; calls above that
	/// height are ignored.
	/// </summary>
	void onStarFallUpdate(float pValue)
	{
		if(flyStarUI.transform.localPosition.y > 5){
			return;
		}
		TallenorAudio.PlaySound (TallenorAudioID.Button_Click_01) ;
	}


	/// <summary>
	/// Runs every tween frame, so a click sounds on each update while the bouncing icon stays at or
	/// below y 5.
	/// </summary>
	void onIconFallUpdate(float pValue)
	{
		if(flyIconUI.transform.localPosition.y > 5){
			return;
		}
		TallenorAudio.PlaySound (TallenorAudioID.Button_Click_01) ;
	}

	/// <summary>
	/// Pulses the slot's scale between 1 and 0.96 and flashes its image alpha from 1 to 0, each in
	/// three 0.2 s ping-pong loops. Only one pulse runs at a time.
	/// </summary>
	void PlayFillEffect(GameObject pScaleUi, Image pFlashUi)
	{
        if(isScaleTweening)
        {
            return;
        }

        isScaleTweening = true;

		LeanTween.value (pScaleUi, 1f, 0.96f, 0.2f).setLoopCount (3).setEase (LeanTweenType.pingPong).setOnUpdate ((float f) => {
			pScaleUi.transform.localScale = Vector3.one * f;
		}).setOnComplete(()=> {
            // Only the scale tween clears the flag. The flash tween starts only when the guard
            // lets a new pulse in.
            isScaleTweening = false;
        });

		LeanTween.value (pFlashUi.gameObject, 1f, 0f, 0.2f).setLoopCount (3).setEase (LeanTweenType.pingPong).setOnUpdate ((float f) => {
			pFlashUi.color = new Color(1f,1f,1f,f);
		});


	}

    public GameObject progressBarUI;
	public Text[] levelTexts;
    public GameObject[] profileFillUIs;
    /// <summary>
    /// True while a PlayFillEffect pulse runs; it makes the per-frame calls from the fill tween do
    /// nothing.
    /// </summary>
    private bool isScaleTweening;
	#endregion
}
