/*
 * Drives the gym scene around the minigames through the shared injected GymData. Start resets the
 * star count, prepares the data for the saved fitness level and decides whether how-to tips show.
 * OnLoadingFinished dispatches the start signal, and the stop signal returns the UI to home mode.
 * Pause state is kept in two places, mCurrentPause and gymData.gameState, and setIsPause only
 * moves between Start and Stop. initCharacter swaps the role into the fitness outfit and PlayEnd
 * undoes it; on completion, SceneCompleteFinished starts the coach dialog, which sends the player
 * to another scene.
 */
using System;
using UnityEngine;
using System.Collections;
using ZenmeNia;
using TabTale;
using Game;
public class GymSceneManager : GameGenericSceneBase
{
    /// <summary>
    /// Shown and hidden by scale (one or zero), not by SetActive.
    /// </summary>
    [SerializeField] private GameObject m_PausePanle;
    public GameObject btnHome;
    public GameObject btnPause;
    public GameObject countDownObj;

    /// <summary>
    /// Set by OnPopupClose when the debug popup closes; ShowTestDebugPop polls it.
    /// </summary>
    private bool m_TestDebugPopClose = false;
    [Inject]
    public GymData gymData { get; set; }

    [SerializeField]
    private GymCharacterController characterController;

    private SkinnedMeshRenderer HideGO;

    protected override void Start()
    {

        base.Start();
        // Reset before play, so stars from an earlier visit do not count toward this scene's XP in
        // GetSceneCompleteXP.
        gameGlobalData.gymStars = 0;

        m_PausePanle.transform.localScale = Vector3.zero;

        btnHome.SetActive(true);
        btnPause.SetActive(false);

        gymData.InitGymData(recordStateModel.fitnessLevel);
        gymData.DoubleButtonRatio = gymData.gymFitnessSkillData.doubleCircles;
        //跳绳和呼啦圈游戏第一次和第二次有引导，其它关卡没有
        if (recordStateModel.fitnessLevel > 1)
        {
            // Only fitness levels of 1 or less show the how-to popup; the games read skipTip
            // before showing it.
            gymData.skipTip = true;
        }
        else
        {
            gymData.skipTip = false;
        }
        gymData.gameState = GYMGameState.None;
        // Enabled for play and disabled again in PlayEnd.
        Input.multiTouchEnabled = true;
    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        // Home hides and pause shows once play starts; StopGame swaps them back.
        gymData.gymStartGameSignal.Dispatch();
        btnHome.SetActive(false);
        btnPause.SetActive(true);
    }
    protected override void PlayEnd()
    {
        Input.multiTouchEnabled = false;
        characterController = null;
        gymData.gameState = GYMGameState.Over;

        // If the scene ends while paused, setIsPause never ran its resume branch, so audio paused
        // there is resumed here.
        if (mCurrentPause)
        {
            TallenorAudio.PauseAll(false);
        }

        //这里需要显示被服饰盖住的装备，不然会有DressFadeController 材质丢失的警告
        if (HideGO != null)
        {
            HideGO.gameObject.SetActive(true);
        }
        // Mirrors initCharacter in reverse: the covered layers are shown again and the three
        // fitness pieces it added are removed before base.PlayEnd.
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Shoes, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Underwear, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Pants, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Stocking, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Dress, true);
        m_CurRole.Dress.RemoveDressObject("fitness_top", true);
        m_CurRole.Dress.RemoveDressObject("fitness_bottom", true);
        m_CurRole.Dress.RemoveDressObject("fitness_shoes", true);
        base.PlayEnd();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        gymData.gymStopGameSignal.AddListener(StopGame);
    }

    protected override void RemoveListeners()
    {
        // Removed before base.RemoveListeners, the reverse of the order used in AddListeners.
        gymData.gymStopGameSignal.RemoveListener(StopGame);
        base.RemoveListeners();
    }

    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        base.OnButtonClickWithButtonName(button, pButtonName);
        switch (pButtonName)
        {
            case "GymDescCloseButton":
                break;
            case "GymBtnPause":
                setIsPause(true);
                break;
            case "GymBtnPlay":
                setIsPause(false);
                break;
            case "GymBtnHome":
                // Time scale is forced to 1 because setIsPause(false) changes nothing unless the
                // state is Stop. The state is then set to Over before leaving.
                countDownObj.SetActive(false);
                setIsPause(false);
                gymData.gameState = GYMGameState.Over;
                Time.timeScale = 1;
                OnBackButtonClick();
                break;
            case "DialogButton":
                // dialogButtonId is chosen by CheckStory.
                TallenorMainController.EnterScene(dialogButtonId);
                break;
        }
    }

    protected override void OnPopupClose(string key)
    {
        // Closing the how-to popup marks tips as seen, so later launches in this scene skip it.
        if(key.Equals("howtoplay"))
        {
            gymData.skipTip = true;
        }
        else if(key.Equals("GymResult"))
        {
            TallenorMainController.ShowPopup("FinishedStarPrefab", TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);
        }
        else if(key.Equals("GymDebugPopup"))
        {
            m_TestDebugPopClose = true;
        }
        else if(key.Equals("TryAgain"))
        {
            // needRestartGame picks between replaying through the restart signal and leaving for
            // the map.
            if(gymData.needRestartGame)
            {
                gymData.gymRestartGameSignal.Dispatch();
            }
            else
            {
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }
		else 
		{
			base.OnPopupClose (key);
		}
    }

    /**
     * 测试 show 
     * */
    private IEnumerator ShowTestDebugPop()
    {
        /**
         * 测试调试面板
         * */
        m_TestDebugPopClose = false;
        TallenorMainController.ShowPopup("GymDebugPopup", TabTale.IModalMaskType.NonMasked);
        // Polls each frame until OnPopupClose reports the debug popup closed. Then, if any stars
        // were earned, the game is skipped; otherwise it starts normally.
        while(m_TestDebugPopClose != true)
        {
            yield return new WaitForEndOfFrame();
        }
        if (gameGlobalData.gymStars > 0)
        {
            gymData.gymSkipGameSignal.Dispatch();
            btnHome.SetActive(true);
            btnPause.SetActive(false);
        }
        else
        {
            gymData.gymStartGameSignal.Dispatch();
            btnHome.SetActive(false);
            btnPause.SetActive(true);
        }
    }
  

    private void StopGame()
    {
        // Returns to the pre-game button layout when the stop signal fires.
        btnHome.SetActive(true);
        btnPause.SetActive(false);
    }

    protected override void initCharacter()
    {
        base.initCharacter();
        // The controller is initialised and published in gymData before the games read
        // m_CharacterControl for its animator.
        characterController.Init();
        gymData.m_CharacterControl = characterController;
        //这里需要隐藏被表演服饰盖住的的装备，不然换DressFadeController 材质时会丢失
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Shoes, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Underwear, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Pants, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Stocking, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Dress, false);
        m_CurRole.Dress.AddDressObject("fitness_top", "fitness_top");
        m_CurRole.Dress.AddDressObject("fitness_bottom", "fitness_bottom");
        m_CurRole.Dress.AddDressObject("fitness_shoes", "fitness_shoes");
    }

    public void SelectGradeHandler()//奖杯
    {
        if (isSHowHowToPlay)
        {
            return;
        }
        // Only latches the flag; a second call returns without change.
        isSHowHowToPlay = true;
    }

    private void setIsPause(bool pause)
    {
        // mCurrentPause records the request even when the state guard below skips the change.
        mCurrentPause = pause;
        if (pause)
        {
            if (gymData.gameState == GYMGameState.Start)
            {
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_16);
                m_PausePanle.transform.localScale = Vector3.one;
                gymData.gameState = GYMGameState.Stop;
                // Time scale 0 halts the games' WaitForSeconds waits, which use scaled time, and
                // Animator playback in normal update mode.
                Time.timeScale = 0;
                TallenorAudio.PauseAll(true);
            }
        }
        else
        {
            if (gymData.gameState == GYMGameState.Stop)
            {
                m_PausePanle.transform.localScale = Vector3.zero;
                gymData.gameState = GYMGameState.Start;
                Time.timeScale = 1;
                TallenorAudio.PauseAll(false);
            }
        }
    }

    /// <summary>
    /// Duration in seconds of the score panel slide in HideScorePanel.
    /// </summary>
    private float time = 0.2f;

    [SerializeField]
    private Transform m_MoveTrans;

    [SerializeField]
    private Transform m_LookTrans;

    [SerializeField]
    private GameObject m_PanelParent;
    private IEnumerator HideScorePanel()
    {
        LeanTween.moveLocalX(m_PanelParent, 120, time);

        yield return new WaitForSeconds(time);
    }

    public GameObject btmTalk;

    public GameObject perfectTextObj;
    public UnityEngine.UI.Image headImg;
    public UnityEngine.UI.Text textDialog;
    
    private  TallenorSceneID dialogButtonId;

    private TallenorStoryDialogDataModel tDialog;
    
    private IEnumerator CheckStory()
    {
        if(!recordStateModel.HasKey("isNotFirstGym"))//体操游戏老师的对话
        {
            // On the first gym visit the key is saved at once, so the mentor line shows only once;
            // later visits use the judge portrait.
            recordStateModel.SetData("isNotFirstGym", true);
            headImg.sprite = Resources.Load<Sprite>(gameGlobalData.GetRoleName());
            textDialog.text = GameLocalization.Get("txt_mentor_story_02_02");
            dialogButtonId = TallenorSceneID.Clinic;
        }
        else
        {
            headImg.sprite = Resources.Load <Sprite>("judge_02");
            if (nextSceneId == TallenorSceneID.Contest)//跳转到舞台
            {
                textDialog.text = GameLocalization.Get("txt_traning_to_dance");
                dialogButtonId = TallenorSceneID.Contest;
            }
            else
            {
                // Range(1, 4) on ints returns 1, 2 or 3, so each of the three destinations is
                // picked with equal chance.
                switch(UnityEngine.Random.Range(1, 4))
                {
                    case 1:
                        textDialog.text = GameLocalization.Get("txt_traning_to_clinic");
                        dialogButtonId = TallenorSceneID.Clinic;
                        break;
                    case 2:
                        textDialog.text = GameLocalization.Get("txt_traning_to_spa");
                        dialogButtonId = TallenorSceneID.Spa;
                        break;
                    case 3:
                        textDialog.text = GameLocalization.Get("txt_traning_to_hairsalon");
                        dialogButtonId = TallenorSceneID.Hairsalon;
                        break;
                }
            }
        }

        // The dialog stays until its button is pressed (no auto close, no tap-to-close), and the
        // callback enters the scene chosen above.
        tDialog = TallenorStoryDialogDB.GeneralLeft(GameRoleID.Coach, new string[] { textDialog.text });
        tDialog.buttonEnable = true;
        tDialog.tipEnable = true;
        tDialog.hasMask = false;
        tDialog.backEvent = true;
        tDialog.autoClose = false;
        tDialog.canClickDialogClose = false;

        yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, () =>
        {
            TallenorMainController.EnterScene(dialogButtonId);
        }));//end ShowDialog
    }




    private bool isSHowHowToPlay = false;

    private bool mCurrentPause = false;
    /// <summary>
    /// Only the pausing side is handled here. Pausing is skipped while a popup is showing or when
    /// already paused, and resuming is left to the player's buttons.
    /// </summary>
    protected override void Pause(bool isPause)
    {
        base.Pause(isPause);
        if (isPause)
        {
            if (TallenorMainController.isPopupShowing)
            {
                return;
            }
            if (!mCurrentPause)
            {
                setIsPause(true);
            }
        }
    }

    protected override bool OnBackButtonPress()
    {
        // The pause button is visible only during play. Back then toggles pause and reports the
        // press as handled; otherwise the base handles it.
        if(btnPause.activeSelf)
        {
            if (!mCurrentPause)
            {
                Pause(true);
            }
            else
            {
                setIsPause(false);
            }
            return true;
        }
        else
        {
            return base.OnBackButtonPress();
        }
    
    }

    [SerializeField]
    private GameObject m_StarBar;

    protected override System.Collections.IEnumerator ShowSemesterBar(GameSemesterControl semesterControl)
    {
        // The star bar slides in step with the semester bar, using its animation time: to -90 when
        // shown and -50 when hidden.
        LeanTween.moveLocalY(m_StarBar, -90 , semesterControl.m_AniTime); 

        return base.ShowSemesterBar(semesterControl);
    }

    protected override System.Collections.IEnumerator HideSemesterBar(GameSemesterControl semesterControl)
    {
        LeanTween.moveLocalY(m_StarBar, -50, semesterControl.m_AniTime);

        return base.HideSemesterBar(semesterControl);
    }

    protected override void SceneCompleteFinished()
    {
        base.SceneCompleteFinished();
        // The star bar is snapped to its rest position before the coach dialog starts.
        m_StarBar.transform.localPosition = new Vector3(-100, -50, 0);
        StartCoroutine(CheckStory());
    }

    public override int GetSceneCompleteXP()
    {
        var xp = gameGLDData.m_LevelGLDData.GetXPGained(gameGlobalData.gymStars);
        // Negative XP from the level data is clamped to 0.
        if (xp < 0)
        {
            xp = 0;
        }
        return xp;
    }

    protected override bool SceneCompleteCanFlyStar()
    {
        return false;
    }
}
