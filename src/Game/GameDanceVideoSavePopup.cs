/*
 * Shows the popup that stores a just-recorded dance as a saved video entry. Init saves the contest
 * avatars, writes the capture texture to persistent storage, shows it and hides the share button.
 * When the show animation finishes, ShowEffect serializes a GameVideoData record with LitJson for
 * the current scene and adds it to the video record model as the newest video. It then plays a
 * particle and flies the thumbnail into m_VideoObj, and because the share button was hidden it
 * closes the popup itself. SaveVideoForContest depends on danceData, which SaveAvatar fills only
 * in the Contest scene, so Init must run before the effect.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using System.Collections.Generic;
using ZenmeNia;
using System;
using UnityEngine.UI;
using LitJson;
namespace Game
{
    public class GameDanceVideoSavePopup : TallenorGenericPopupBase
    {
        /// <summary>
        /// Thumbnail shown in the popup; the fly image below shows the same capture texture, set in
        /// Shoot.
        /// </summary>
        [SerializeField]
        RawImage m_VideoCaptureImage;

        [SerializeField]
        RawImage m_VideoCaptureFlyImage;

        [SerializeField]
        ParticleSystem m_Particle;

        /// <summary>
        /// Target whose world position the fly image moves to.
        /// </summary>
        [SerializeField]
        Transform m_VideoObj;

        /// <summary>
        /// Init deactivates this button, so ShowEffect closes the popup on its own and the back
        /// button does not close it.
        /// </summary>
        [SerializeField]
        GameObject m_ShareBtn;

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public GameVideoRecordModel videoRecordModel { get; set; }

        [Inject]
        public NetworkCheck networkCheck { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        //截图路径
        string m_SavePath;
        //头像路径
        string m_PlayerAvatarPath;
        /// <summary>
        /// Full persistent-data paths of the saved avatar textures; they stay null outside the
        /// Contest scene, where SaveAvatar returns early.
        /// </summary>
        string m_BattlerAvatarPath;
        //shot截图
        Texture2D m_ShotTexture;

        //私密gate年龄存储key
        const string ageGateAgeKey = "GameAgeGateAgeKey";



        /// <summary>
        /// Detaches the capture from both RawImages and destroys the texture that Shoot took from
        /// gameGlobalData.curVideoTex before base cleanup, so that texture is released when the
        /// popup is unregistered.
        /// </summary>
        protected override void OnUnRegister()
        {
            if (m_VideoCaptureImage != null)
            {
                m_VideoCaptureImage.texture = null;
                m_VideoCaptureImage = null;
            }
            if (m_VideoCaptureFlyImage != null)
            {
                m_VideoCaptureFlyImage.texture = null;
                m_VideoCaptureFlyImage = null;
            }
            if (m_ShotTexture != null)
            {
                Destroy(m_ShotTexture);
                m_ShotTexture = null;
            }

            base.OnUnRegister();
        }

        protected override void Init()
        {
            base.Init();
            // SaveVideoForShow reads stageData later, so it is fetched here.
            stageData = TallenorRoot.GetInstance<StageDesignData>();

            // SaveAvatar runs before anything else reads danceData, since it is where danceData is
            // set.
            SaveAvatar();

            Shoot();

            // Reads the stored age-gate age, or -1 when the key is absent.
            int age = recordStateModel.HasKey(ageGateAgeKey) ? recordStateModel.GetInt(ageGateAgeKey) : -1;

            // With the share button hidden, ShowEffect closes the popup after the thumbnail
            // flight.
            m_ShareBtn.SetActive(false);
        }


        [SerializeField]
        GameObject m_BG_Normal;
        [SerializeField]
        GameObject m_BG_Share;

        /// <summary>
        /// Switches to the share background and moves the scaling parent to local y -32.
        /// </summary>
        void SetPopWithShare()
        {
            m_BG_Normal.SetActive(false);
            m_BG_Share.SetActive(true);

            m_ScaleParent.transform.SetLocal_Y(-32);
        }

        /// <summary>
        /// Saving and the effect begin only after the popup's show animation has completed.
        /// </summary>
        protected override void OnShowFinished()
        {
            base.OnShowFinished();

            StartCoroutine(ShowEffect());
        }


        IEnumerator ShowEffect()
        {
            // Only the Contest and Show scenes produce a saved record; any other scene just plays
            // the effect.
            switch (gameGlobalData.CurSceneID)
            {
                case TallenorSceneID.Contest:
                    SaveVideoForContest();
                    break;
                case TallenorSceneID.Show:
                    SaveVideoForShow();
                    break;
                default:
                    break;
            }

            // Timeline: 1.5 seconds, then the particle and a click sound; 0.5 seconds, then a
            // second sound and the 0.5-second flight; then the close check, about 2.5 seconds in
            // all.
            yield return new WaitForSeconds(1.5f);
            m_Particle.Play();
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_19);
            yield return new WaitForSeconds(0.5f);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06);

            // The fly image moves to m_VideoObj's world position while shrinking to zero scale.
            LeanTween.move(m_VideoCaptureFlyImage.gameObject, m_VideoObj.position, 0.5f);
            LeanTween.scale(m_VideoCaptureFlyImage.gameObject, Vector3.zero, 0.5f);

            yield return new WaitForSeconds(0.5f);

            if (!m_ShareBtn.activeSelf)
            {
                CloseBtnClick();
            }
        }


        /// <summary>
        /// Contest data fetched in SaveAvatar; it stays null in other scenes.
        /// </summary>
        ContestData danceData { get; set; }

        /// <summary>
        /// 截图
        /// </summary>
        void Shoot()
        {
            // With no capture texture nothing is saved and m_SavePath stays null.
            m_ShotTexture = gameGlobalData.curVideoTex;

            if (m_ShotTexture != null)
            {
                // The name is numbered by the count of recorded videos, so three entries give
                // PlayerVideoDance_3. m_SavePath keeps this bare name, not a full path as the
                // avatar paths do.
                m_SavePath = "PlayerVideoDance_" + videoRecordModel.MyRecordVideoList.Count.ToString();
                CCShot.SaveTextureToPersistentDataPath(m_ShotTexture, m_SavePath);
                m_VideoCaptureImage.texture = m_ShotTexture;
                m_VideoCaptureFlyImage.texture = m_ShotTexture;
            }
        }

        /// <summary>
        /// 保存头像
        /// </summary>
        void SaveAvatar()
        {
            // Avatars are saved only in the Contest scene.
            if (gameGlobalData.CurSceneID != TallenorSceneID.Contest)
                return;
            danceData = TallenorRoot.GetInstance<ContestData>();

            if (danceData.playerAvatarTex != null)
            {
                // The name is suffixed with Time.time, then replaced by the full persistent path
                // that goes into the record.
                m_PlayerAvatarPath = "playerAvatar" + Time.time.ToString();
                CCShot.SaveTextureToPersistentDataPath(danceData.playerAvatarTex, m_PlayerAvatarPath);
                m_PlayerAvatarPath = CCShot.GetTexturePersistentDataPath(m_PlayerAvatarPath);
            }
            if (danceData.battlerAvatarTex != null)
            {
                m_BattlerAvatarPath = "battlerAvatar" + Time.time.ToString();
                CCShot.SaveTextureToPersistentDataPath(danceData.battlerAvatarTex, m_BattlerAvatarPath);
                m_BattlerAvatarPath = CCShot.GetTexturePersistentDataPath(m_BattlerAvatarPath);
            }
        }
        /// <summary>
        /// Source of the current role's dress ids for both save paths.
        /// </summary>
        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        StageDesignData stageData { get; set; }

        /// <summary>
        /// Builds the Show-scene record from the stage design data and the current role's look; the
        /// avatar paths are null here because SaveAvatar returned early.
        /// </summary>
        void SaveVideoForShow()
        {
            //Save currentData
            GameVideoData saveVideo = new GameVideoData();

            saveVideo.m_SceneId = TallenorSceneID.Show;
            saveVideo.m_DanceType = (int)stageData.curDanceType;
            saveVideo.m_NewVideo = true;
            saveVideo.m_VideoImagePath = m_SavePath;
            saveVideo.m_BattlerAvatarPath = m_BattlerAvatarPath;
            saveVideo.m_PlayerAvatarPath = m_PlayerAvatarPath;
            // Random.Range with ints excludes its maximum, so the like base gets one value from 15
            // to 39 and one from 60 to 99, plus the current time from CCTool.
            saveVideo.likeBase = new LikesBase(UnityEngine.Random.Range(15, 40), UnityEngine.Random.Range(60, 100), CCTool.RecordCurTime());
            // Marks rose use once at least one show has been completed.
            saveVideo.useRoseInShow = recordStateModel.ShowCompleteTimes > 0;

            GameCharacterVideoData characterData = new GameCharacterVideoData();
            characterData.m_CurPlayerDressData = roleControl.CurRole.Dress.GetAllDressIds();
            characterData.m_CurRoleData = gameGlobalData.curRoleInfos;
            characterData.m_CurPlayerMakeupData = gameGlobalData.GetCurRoleMakeupData;
            saveVideo.m_CurCharacterData = characterData;

            GameSceneVideoData sceneData = new GameSceneVideoData();
            sceneData.m_havePickedSong = stageData.havePickedSong;
            sceneData.m_PickedSongInfo = stageData.pickedSongInfo;
            // The stage entries are copied into an array for the record.
            sceneData.m_CurDanceStageData = stageData.GetStageDataList.ToArray();

            sceneData.m_CurPlayerSkillData = gameGlobalData.SelectSkills;
            sceneData.m_CurPlayerEffectData = gameGlobalData.CurPlayerEffectData;
            sceneData.m_BattlerMusicName = stageData.curMusicName;
            saveVideo.m_CurSceneData = sceneData;

            // The serialized record is appended to the rank video list and also kept as the newest
            // video.
            string jsonVideo = JsonMapper.ToJson(saveVideo);
            videoRecordModel.AddMyRankVideo(jsonVideo);
            videoRecordModel.MyNewestVideo = jsonVideo;
        }



        /// <summary>
        /// Builds the Contest-scene record from danceData and gameGlobalData: both sides' looks,
        /// crews, teammates, names and ranks, plus the songs, skills and both rounds of effects for
        /// each side.
        /// </summary>
        void SaveVideoForContest()
        {
            //Save currentData
            GameVideoData saveVideo = new GameVideoData();

            saveVideo.m_NewVideo = true;
            saveVideo.m_VideoImagePath = m_SavePath;
            saveVideo.m_BattlerAvatarPath  = m_BattlerAvatarPath;
            saveVideo.m_PlayerAvatarPath = m_PlayerAvatarPath;
            saveVideo.m_SceneId = TallenorSceneID.Contest;
            saveVideo.m_DanceType = (int)danceData.danceType;
            saveVideo.m_BattlerDanceType = (int)danceData.battlerType;

            saveVideo.likeBase = new LikesBase(UnityEngine.Random.Range(15, 40), UnityEngine.Random.Range(60, 100), CCTool.RecordCurTime());

            //保存玩家数据
            GameCharacterVideoData playersCharacterData = new GameCharacterVideoData();
            playersCharacterData.m_CurPlayerDressData = roleControl.CurRole.Dress.GetAllDressIds();
            playersCharacterData.m_CurRoleData = gameGlobalData.curRoleInfos;
            playersCharacterData.m_CurPlayerMakeupData = gameGlobalData.GetCurRoleMakeupData;
            saveVideo.m_CurCharacterData = playersCharacterData;

            //保存性别及队友
            saveVideo.m_PlayerCrewIndex = danceData.playerCrewIndex;
            saveVideo.m_PlayerTeamatesClothes = danceData.m_PlayerTeamatesClothes;
            saveVideo.m_PlayerTeammate01FaceData = danceData.m_PlayerTeammate01FaceData;
            saveVideo.m_PlayerTeammate02FaceData = danceData.m_PlayerTeammate02FaceData;

            //保存对手数据
            GameCharacterVideoData battlerCharacterData = new GameCharacterVideoData();
            // The opponent's character record gets only dress and role data, no makeup.
            battlerCharacterData.m_CurPlayerDressData = danceData.battlerDressList;
            battlerCharacterData.m_CurRoleData = danceData.battlerRoleDB;

            saveVideo.m_BattlerCharacterData = battlerCharacterData;
            //保存对手性别和队友数据
            saveVideo.m_BattlerCrewIndex = danceData.battlerCrewIndex;
            saveVideo.m_BattlerTeammatesCloths = danceData.m_BattlerTeammatesCloths;
            saveVideo.m_BattlerTeammate01FaceData = danceData.m_BattlerTeammate01FaceData;
            saveVideo.m_BattlerTeammate02FaceData = danceData.m_BattlerTeammate02FaceData;

            //对手姓名
            saveVideo.m_BattlerName = danceData.battlerName;
            saveVideo.m_BattlerRankIndex = danceData.battlerRankIndex;
            saveVideo.m_PlayerRankIndex = danceData.playerRankIndex;
            //把技巧,舞台信息存入json
            GameSceneVideoData sceneData = new GameSceneVideoData();
            //歌曲信息
            sceneData.m_havePickedSong = danceData.havePickedSong;
            sceneData.m_PickedSongInfo = danceData.pickedSongInfo;
            sceneData.m_CurDanceStageData = danceData.m_CurDanceStageData;
            //技巧信息
            //选择的技巧
            sceneData.m_CurPlayerSkillData = gameGlobalData.SelectSkills;
            //每个技巧对应的技能
            sceneData.m_CurPlayerEffectData = gameGlobalData.CurPlayerEffectData;
			//第二轮的技能
			sceneData.m_CurPlayerRound2EffectData = gameGlobalData.CurPlayerRound2EffectData;
			// Opponent effects for both rounds come from gameGlobalData, while the opponent's
			// skill list comes from danceData.
			sceneData.m_CurBattlerEffectData = gameGlobalData.CurBattlerEffectData;
			sceneData.m_CurBattlerRound2EffectData = gameGlobalData.CurBattlerRound2EffectData;
			//对手的技能
			sceneData.m_CurBattlerSkillData = danceData.battlerSkillList;
            sceneData.m_BattlerMusicName = danceData.m_BattlerBGMusic;
            sceneData.m_PlayerMusicName = danceData.m_playerBGMusic;
            saveVideo.m_CurSceneData = sceneData;

           
            string jsonVideo = JsonMapper.ToJson(saveVideo);
            videoRecordModel.AddMyRankVideo(jsonVideo);
            videoRecordModel.MyNewestVideo = jsonVideo;

        }

        /// <summary>
        /// The back press is always consumed. While the main controller has touch disabled nothing
        /// happens; otherwise the popup closes only when the share button is active in the
        /// hierarchy.
        /// </summary>
        protected override bool OnBackButtonPress()
        {
            if (m_MainController != null && !m_MainController.TouchEnable)
            {
                return true;
            }
            if (m_ShareBtn.activeInHierarchy)
            {
               
                CloseBtnClick();
            }
            return true;
        }

        protected override void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
        {
            base.OnButtonClickWithButtonId(buttonID);
            // The close button goes through the guarded close after the base handler runs.
            if (buttonID == TallenorUIButtonID.Popup_Close)
            {
            
                CloseBtnClick();
            }
        }
        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName(buttonName);
        }
        /// <summary>
        /// Set on the first close, so later calls from the effect, the back button or the close
        /// button return early.
        /// </summary>
        bool isClosed;
        protected override void CloseBtnClick()
        {
            if (isClosed)
            {
                return;
            }
            isClosed = true;
            base.CloseBtnClick();
        }

        /// <summary>
        /// Logs the shareVideoOpened event with the scene name, school year, time since install,
        /// semester, semester points and scene score.
        /// </summary>
        protected virtual void DeltaDNA_ShareVideoOpen()
        {
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams["sceneName"] = GameFlurry.GetSceneFlurryName(gameGlobalData.CurSceneID);
            eventParams["schoolYear"] = recordStateModel.CurYear;
            eventParams["timeSinceInstall"] = TallenorRoot.GetInstance<TallenorGlobalRecordModel>().GameDuration;
            eventParams["userLevel"] = recordStateModel.CurSemester;
            eventParams["userXP"] = recordStateModel.CurSemesterPoint;
            eventParams["userScore"] = gameGlobalData.m_SceneScore;
            GameFlurry.LogEventDeltaDNA("shareVideoOpened", eventParams);
        }

        /// <summary>
        /// Same parameters as above, logged under shareVideoClick.
        /// </summary>
        protected virtual void DeltaDNA_ShareVideoClick()
        {
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams["sceneName"] = GameFlurry.GetSceneFlurryName(gameGlobalData.CurSceneID);
            eventParams["schoolYear"] = recordStateModel.CurYear;
            eventParams["timeSinceInstall"] = TallenorRoot.GetInstance<TallenorGlobalRecordModel>().GameDuration;
            eventParams["userLevel"] = recordStateModel.CurSemester;
            eventParams["userXP"] = recordStateModel.CurSemesterPoint;
            eventParams["userScore"] = gameGlobalData.m_SceneScore;
            GameFlurry.LogEventDeltaDNA("shareVideoClick", eventParams);
        }
    }
}
