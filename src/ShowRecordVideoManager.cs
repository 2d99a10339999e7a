/*
 * Stages a recorded dance show and plays it into a render texture. InitAllAssets builds the scene
 * over several frames (music control, stage props, dancer, clothes, animator overrides) and then
 * dispatches the ready signal. StartPlayVideo then plays the entry, each recorded skill in order
 * and the exit on both the dancer and camera animators, and finally dispatches the end signal.
 * StartTimeCount runs alongside it, advancing a clock and adding or removing effects as their
 * recorded times pass. cameraAnimator, cameFollow and sceneVideoData are set only in
 * InitSceneAssets, so InitAllAssets must finish before playback or StopVideo.
 */
using UnityEngine;
using TabTale;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using System;
using TabTale.Zenmenia;

public class ShowRecordVideoManager : RecordVideoBase
{
    public Camera sceneCamera;

    public GameObject environment;

    public DanceVideoMusicControl musicControl;
    TallenorRoleEntity curRole;
    Animator playerAnimator;
    Animator cameraAnimator;
    CommonTransFollow cameFollow;

    GameSceneVideoData sceneVideoData;

    List<GameObject> allEffectList;

    [Inject]
    public GameVideoRecordModel videoStateModel { get; set; }

    [Inject]
    public GameGlobalData globalData{ get; set; }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        // The camera stays off until InitAllAssets has finished, so it does not render into the
        // texture early.
        sceneCamera.gameObject.SetActive(false);
    }

    protected override void OnUnRegister()
    {
        // Clears the texture binding before dropping the reference, so the camera stops rendering
        // into the shared render texture.
        sceneCamera.targetTexture = null;
        sceneCamera = null;
        base.OnUnRegister();
    }

    public override IEnumerator InitAllAssets()
    {
        yield return new WaitForEndOfFrame();

        // A new music control is added on each init. The model gets the same reference so other
        // code can reach it, and CloseVieo clears it again.
        musicControl = gameObject.AddComponent<DanceVideoMusicControl>();
        videoStateModel.videoMusicControl = musicControl;

        // Must run before the override setup below, because it creates cameraAnimator.
        InitSceneAssets();

        yield return new WaitForEndOfFrame();

        curRole = globalData.GetRoleByVideoData(curVideoData);
        curRole.transform.SetParent(environment.transform);
        curRole.transform.transform.localPosition = Vector3.zero;

        // Clothes are applied in a separate coroutine that is not awaited; this method goes on
        // after one frame.
        StartCoroutine (globalData.AddCloth(curRole));

        yield return new WaitForEndOfFrame();

        playerAnimator = curRole.Animation.animator;

        // The camera uses the dancer's controller name plus "_cam", so both animators hold states
        // with the same skill names. Clips not in the recorded skill list are then stripped from
        // both, using the "rm_" prefix.
        string pAnimControl = globalData.GetAnimControllerByDanceType((DanceType)curVideoData.m_DanceType);
        globalData.AddOverrideAnimController(playerAnimator, pAnimControl);
        globalData.AddOverrideAnimController(cameraAnimator, pAnimControl + "_cam");
        globalData.RemoveUnuseAnimClips (playerAnimator, sceneVideoData.m_CurPlayerSkillData, "rm_");
        globalData.RemoveUnuseAnimClips (cameraAnimator, sceneVideoData.m_CurPlayerSkillData, "rm_");

        yield return new WaitForEndOfFrame();

        // Sets a fixed starting pose in the camera's local space: 2 up and 5 along z, turned 180
        // degrees and pitched 15 degrees down.
        sceneCamera.transform.localPosition = new Vector3(0, 2, 5);
        sceneCamera.transform.localEulerAngles = new Vector3(15, -180, 0);
        sceneCamera.targetTexture = curRenderTex;

        // Ready is dispatched before the camera is switched on.
        videoStateModel.videoReadySignal.Dispatch();

		sceneCamera.gameObject.SetActive (true);
    }

    void InitSceneAssets()
    {
        // An empty camera rig is loaded under the environment, and its CommonTransFollow is bound
        // to the scene camera. Playback toggles following with StartFollow and StopFollow.
        cameraAnimator = TallenorLoad.Instantiate<Animator>("camera@empty", environment.transform);
        cameFollow = cameraAnimator.GetComponent<CommonTransFollow> ();
        cameFollow.SetFollowTrans (sceneCamera.transform);

        sceneVideoData = curVideoData.m_CurSceneData;
        // One stage prefab is instantiated per entry, each parented under the environment.
        for (int i = 0; i < sceneVideoData.m_CurDanceStageData.Length; i++)
        {
            string pDanceStage = sceneVideoData.m_CurDanceStageData[i];
            TallenorLoad.Instantiate(pDanceStage, environment.transform);
        }
    }

    public override IEnumerator StartPlayVideo()
    {
        // Switches the camera on and rebinds the texture, because the end of a run and StopVideo
        // clear both. This lets the video be replayed.
        sceneCamera.gameObject.SetActive(true);
        sceneCamera.targetTexture = curRenderTex;
        // The effect clock starts before the entry animation, so recorded effect times count from
        // the very start.
        StartCoroutine(StartTimeCount());

        globalData.DressClothStateSignal.Dispatch ();

		cameFollow.StartFollow ();

        if (musicControl != null)
        {
            musicControl.SetMusicInfo(sceneVideoData.m_BattlerMusicName, sceneVideoData.m_havePickedSong, sceneVideoData.m_PickedSongInfo);
        }

		TallenorAudio.PlaySound (TallenorAudioID.Dance_BigCheer, false);

		// Short videos skip the 4.87 s entry animation and start straight on the skills.
		if (!isShortVideo) {		
	        cameraAnimator.Play("entry", 0, 0f);
	        yield return new WaitForSeconds(4.87f);
		}

        List<GameSkillsData> pSkillList = curVideoData.m_CurSceneData.m_CurPlayerSkillData;
        // dance skill
        for (int i = 0; i < pSkillList.Count; i++)
        {
            // Both animators play the same state name from time 0, then wait that skill's
            // m_AniTime. The clothes state signal is dispatched again after each skill.
            playerAnimator.Play (pSkillList[i].m_AnimName, 0, 0f);
            cameraAnimator.Play (pSkillList[i].m_AnimName, 0, 0f);
            yield return new WaitForSeconds (pSkillList[i].m_AniTime);
            globalData.DressClothStateSignal.Dispatch();
        }

		cameraAnimator.Play("out", 0, 0f);
		TallenorAudio.PlaySound (TallenorAudioID.Dance_BigCheer, false);
        GameObject pRose = null;
		// The rose effect is created only when the flag is set. The later hide check uses the same
		// flag, so pRose is non-null there.
		if (curVideoData.useRoseInShow) {
		    pRose = TallenorLoad.Instantiate ("RosePartile", environment.transform);
			pRose.transform.localPosition = new Vector3 (0, 0, 5);
		    pRose.GetComponent<ShowDropRoseView>().ShowRoseEffectEvent();
		}
        // camera animation close
        yield return new WaitForSeconds(4.4f);
        if (curVideoData.useRoseInShow)
        {
            pRose.GetComponent<ShowDropRoseView>().HideRoseEffect();
        }
		// Unbinds and switches off the camera so it stops rendering into the texture once the show
		// ends.
		cameFollow.StopFollow ();
        sceneCamera.targetTexture = null;
        sceneCamera.gameObject.SetActive (false);
        // callback
        videoStateModel.videoEndSignal.Dispatch();
    }

    protected IEnumerator StartTimeCount()
    {
        // Works on a copy, so removing fired entries leaves the scene data unchanged.
        List<GameSceneEffectData> pEffctDataList = new List<GameSceneEffectData> (curVideoData.m_CurSceneData.m_CurPlayerEffectData);
        allEffectList = new List<GameObject>();
        videoTimeCount = 0;

        while (true)
        {
            // The clock is rounded to two decimals each frame; 1.234 plus a 0.016 s frame becomes
            // 1.25.
            videoTimeCount = (float)System.Math.Round(videoTimeCount + Time.deltaTime * 1, 2);
            for (int i = 0; i < pEffctDataList.Count; i++)
            {
                // An entry fires once its time is strictly below the clock, and it is then
                // removed. Stepping i back keeps the next entry from being skipped.
                if (pEffctDataList[i].m_Time < videoTimeCount)
                {
                    PlayRecordEffect(pEffctDataList[i]);
                    pEffctDataList.RemoveAt(i);
                    i--;
                }
            }
            // The loop never exits by itself. StopAllCoroutines in StopVideo or CloseVieo ends it.
            yield return new WaitForEndOfFrame();
        }
    }

    void PlayRecordEffect(GameSceneEffectData pEffectData)
    {
        // Effects are found by object name under the environment. Spawned instances are renamed to
        // the prefab name so a later removal entry can find them.
        Transform pEffect = environment.transform.Find(pEffectData.m_Prefab);
        // An add entry is ignored if the effect already exists, so effects never stack. A removal
        // entry for a missing effect does nothing.
        if (pEffectData.m_Add)
        {
            if (pEffect != null)
            {
                return;
            }
            DanceEffectPrefabBase pTempEffect = TallenorLoad.Instantiate<DanceEffectPrefabBase> (pEffectData.m_Prefab, environment.transform);
            pTempEffect.name = pEffectData.m_Prefab;
            pTempEffect.InitEffectData (null);
            // The spawned effect's Flower is set to the dancer's transform.
            pTempEffect.Flower = curRole.transform;
            allEffectList.Add(pTempEffect.gameObject);
        }
        else if (pEffect != null)
        {
            Destroy(pEffect.gameObject);
        }
    }

    public override void PauseVideo (bool pPause)
    {
        if (musicControl != null)
        {
            musicControl.PauseSceneMusic(pPause);
        }
    }

    public override void StopVideo ()
    {
        if (musicControl != null)
        {
            musicControl.StopSceneMusic ();
        }
        // allEffectList exists only once StartTimeCount has run, hence the null check.
        if (allEffectList != null)
        {
            for (int i = 0; i < allEffectList.Count; i++)
            {
                Destroy(allEffectList[i]);
            }
        }
        StopAllCoroutines();
        sceneCamera.targetTexture = null;
        sceneCamera.gameObject.SetActive(false);
		cameFollow.StopFollow ();
    }

    public override void CloseVieo ()
    {
        // Clears the model's music control reference before the base close runs.
        videoStateModel.videoMusicControl = null;
        StopAllCoroutines();
        if (musicControl != null)
        {
            musicControl.StopSceneMusic();
        }
        base.CloseVieo ();
    }
}
