/*
 * Runs the title screen: it decides whether to play the intro, animates the start button, handles
 * its buttons and routes the player to the scene matching the saved flow step. Arriving from the
 * GOD scene or after a reset, initUI either runs StartIntroProgress or calls CheckEnterScene at
 * once; other arrivals get the button animation from OnLoadingFinished. The intro coroutine spawns
 * an IntroVideoControl prefab, waits for it, writes IntroEnterKey and then routes through
 * CheckEnterScene. ResumeBGMusic reads introIsPlaying so scene music is not restarted over the
 * intro.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using DeltaDNA;
using Game;
using UnityEngine;
using UnityEngine.UI;

using Role;
using Shaping;
using UI.Dress;
using ZenmeNia.Guid;
using GameWeb;
using TabTale;

public class GameCoverSceneManage : GameGenericSceneBase
{
    [SerializeField]
    TallenorUITweenScaleButton tweenButton;

    [SerializeField]
    GameObject m_IntroButton;

    [SerializeField]
    GameObject m_IntroMask;

    /// <summary>
    /// True only while StartIntroProgress runs; ResumeBGMusic reads it to keep scene music from
    /// starting during the intro.
    /// </summary>
    bool introIsPlaying = false;

    string IntroEnterKey = "IntroEnterKey";
    public bool useIntroVideo = true;

    [Inject]
    public PsdkSessionStartSignal psdkSessionStartSignal { get;set; }

    /// <summary>
    /// Only the key's presence counts, not its stored value; StartIntroProgress and the SkipIntro
    /// button both store 0 under it.
    /// </summary>
    private bool hasPlayedIntro
    {
        get
        {
            return recordStateModel.HasKey(IntroEnterKey);
        }
       
    }

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        tweenButton.transform.localScale = Vector3.zero;
        m_IntroButton.SetActive(hasPlayedIntro);

    }
    protected override void initUI()
    {
        base.initUI();
        if(TallenorGcGpgsService.Instance.AgeGateAgeSelected)
        {
            TallenorGcGpgsService.Instance.AuthenticateGcGpgs();
        }
        

        // From the GOD scene or after a reset, the mask covers the cover page and the intro plays
        // or the next scene loads straight away.
        if (gameGlobalData.FrontSceneID == TallenorSceneID.GOD || gameGlobalData.m_IsReset)
        {
            m_IntroMask.SetActive(true);
            // Consumes the reset flag and removes the intro key before the check below, so the
            // intro is played again.
            if(gameGlobalData.m_IsReset)
            {
                gameGlobalData.m_IsReset = false;
                recordStateModel.RemoveIntKey(IntroEnterKey);
            }

            if (hasPlayedIntro)
            {
                CheckEnterScene();
            }
            else
            {
                StartCoroutine(StartIntroProgress());
            }
        }
        else
        {
            m_IntroMask.SetActive(false);
        }
    }
    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();

        // Skipped on arrival from the GOD scene, where initUI has already started the intro or a
        // scene change.
        if(gameGlobalData.FrontSceneID != TallenorSceneID.GOD)
        {
            StartCoroutine(startButtonAnim());
        }
        

    }
    protected override void OnSceneStart()
    {
        base.OnSceneStart();
    }

    IEnumerator startButtonAnim()
    {
        tweenButton.transform.localScale = Vector3.zero;
        // After a 0.2 s pause the button grows from zero to full size over 0.8 s with an elastic
        // overshoot, and only then starts its own PlayTweenScale.
        yield return new WaitForSeconds(0.2f);
        LeanTween.scale(tweenButton.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic).setOnComplete(()=> { tweenButton.PlayTweenScale(); });
    }

    protected override void PlayEnd()
    {
        // The static flag makes the session start signal fire on the first PlayEnd only, for as
        // long as the flag stays true.
        if(TallenorGlobalData.m_GamePlayIsStarted == false)
        {
            TallenorGlobalData.m_GamePlayIsStarted = true;
            psdkSessionStartSignal.Dispatch();
        }
        base.PlayEnd();
    }
    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        
        base.OnButtonClickWithButtonName(button, pButtonName);

        switch (pButtonName)
        {
            case "Debug":
                TallenorMainController.EnterScene(TallenorSceneID.GOD);
                break;

            case "SkipStory":

                // FlowStep 100 matches no case in CheckEnterScene, so a later tomap press falls
                // through to the Map scene.
                gameGlobalData.isSkipStory = true;
                recordStateModel.FlowStep = 100;
                GlobalRecordModel.FirstTimeFlowOver = true;
                break;

            case "SkipIntro":

                recordStateModel.SetData(IntroEnterKey, 0);
                break;

            case "tomap":


                // The first press plays the intro, which itself ends in CheckEnterScene; once the
                // key exists, presses route straight away.
                if (hasPlayedIntro)
                {
                    CheckEnterScene();
                }
                else
                {
                    StartCoroutine(StartIntroProgress());
                }
                break;
            case "Intro":

                StartCoroutine(StartIntroProgress());
                break;

            case "MapStore":
                TallenorMainController.Instance.ShowMainStorePopup(button.transform.position);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "CoverPage MainStore";
                break;

        }
    }
    IEnumerator StartIntroProgress()
    {
        introIsPlaying = true;
        yield return new WaitForEndOfFrame();

        // The start and completion analytics events go out only the first time, because
        // IntroEnterKey is written only after the intro finishes.
        if (!hasPlayedIntro)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_4_intro_started");
            GameFlurry.DeltaDNA_TutorialStepCompleted("Intro_start", 2);
        }

        // Both branches spawn the same prefab and destroy it once its coroutine ends; they differ
        // only in StartIntro versus StartIntro2.
        if (useIntroVideo)
        {
            IntroVideoControl pIntroPrefab = TallenorLoad.Instantiate<IntroVideoControl>("IntroVideoManager", null);
            yield return new WaitForEndOfFrame();
            yield return StartCoroutine(pIntroPrefab.StartIntro());
            Destroy(pIntroPrefab.gameObject);
            
        }
        else
        {
            IntroVideoControl pIntroPrefab = TallenorLoad.Instantiate<IntroVideoControl>("IntroVideoManager", null);
            yield return new WaitForEndOfFrame();
            yield return StartCoroutine(pIntroPrefab.StartIntro2());
            Destroy(pIntroPrefab.gameObject);
        }

        if (!hasPlayedIntro)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_5_intro_completed");
            GameFlurry.DeltaDNA_TutorialStepCompleted("Intro_complete", 3);
        }

        recordStateModel.SetData(IntroEnterKey, 0);
        introIsPlaying = false;
        CheckEnterScene();

    }

    /// <summary>
    /// Maps the saved flow step to the next scene, e.g. step 2 opens Map and step 4 opens
    /// DressupBallet; any value outside 0 to 5, such as the 100 set by SkipStory, also opens Map.
    /// </summary>
    void CheckEnterScene()
    {
        switch (recordStateModel.FlowStep)
        {
            case 0:
                recordStateModel.CurDialogueID = DialogueID.None;
                TallenorMainController.EnterScene(TallenorSceneID.Intro);
                break;
            case 1:
                TallenorMainController.EnterScene(TallenorSceneID.Shaping);
                break;
            case 2:
                TallenorMainController.EnterScene(TallenorSceneID.Map);
                break;
            case 3:
                TallenorMainController.EnterScene(TallenorSceneID.DanceStudioBallet);
                break;
            case 4:
                TallenorMainController.EnterScene(TallenorSceneID.DressupBallet);
                break;
            case 5:
                taskStateModel.ResumeBuggedMission();
                TallenorMainController.EnterScene(TallenorSceneID.DressupBallet);
                break;     
            default:
                TallenorMainController.EnterScene(TallenorSceneID.Map);
                break;
        }
    }

    protected override void ResumeBGMusic()
    {
        if (!introIsPlaying)
        {
            // Scene music resumes only when no intro is running, while the mute state is reapplied
            // in both cases.
            TallenorAudio.PlayBgMusic(gameGlobalData.GetSceneBG(gameGlobalData.CurSceneID));    
        }
        TallenorAudio.MuteAll(!TallenorAudio.IsOn);

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            TallenorAudio.PlayBgMusic(gameGlobalData.GetSceneBG(gameGlobalData.CurSceneID));
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            TallenorAudio.MuteAll(false);
        }

    }
}
