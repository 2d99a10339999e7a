/*
 * Keeps the game-wide runtime state and lookup tables for a dance game. These cover which store
 * product unlocks each scene or dance style (remapped for the A or B test group), the default face
 * data of four playable roles, per-style move tables, random outfit, effect and music generators,
 * show scoring, and cached NPC character objects. The constructor runs Init, which fetches the
 * role and record state models from TallenorRoot, stamps the app version and builds each table. It
 * then queues InitVideoData, which relies on the hair, outfit and move tables built before it.
 * Dress-up, makeup and hair screens report picks through AddUsedItems. The show scoring methods
 * read those picks and the selected moves, then write used-item and move history back to
 * recordStateModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ZenmeNia;
using strange.extensions.signal.impl;
using strange.extensions.command.api;
using TabTale;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using TabTale.Plugins.Ssp;
using System.Linq;
using LitJson;
using com.tabtale.plugins.publishing.advertizing;

namespace Game
{
    /// <summary>
    /// Extends TallenorGlobalData and overrides its ClearRvRelease. CurSceneID, which several
    /// switches below read, is not declared in this class, so it comes from the base. Three members
    /// are filled by [Inject] property injection, and a property can only be assigned after the
    /// constructor has returned.
    /// </summary>
    public class GameGlobalData : TallenorGlobalData
    {
        /// <summary>
        /// Init runs inside the constructor, before any injector can set StoreControl,
        /// refreshRvSignal or gameClothColliderData. So Init and every method it calls must get
        /// their dependencies from TallenorRoot.GetInstance, as they do, and must not touch those
        /// injected properties.
        /// </summary>
        public GameGlobalData()
        {
            Init();
        }

        /// <summary>
        /// Store service that IsPurchased asks about every product. IsPurchased and IsSceneLock
        /// dereference it, so they only work once injection has filled this property.
        /// </summary>
        [Inject]
        public TallenorStoreControl StoreControl
        {
            get;
            set;
        }

        /// <summary>
        /// Dispatched by ClearRvRelease after the temporary dress unlock flags are cleared, so
        /// listeners can redraw anything whose rewarded-video state changed.
        /// </summary>
        [Inject]
        public UpdateRvStatusSignal refreshRvSignal
        {
            get;
            set;
        }

        /// <summary>
        /// Maps a scene to the base (not A/B-adjusted) store product that unlocks it. Only Clinic
        /// and Spa are entered, by InitStoreData during Init, and GetSceneStoreID reads it.
        /// </summary>
        private Dictionary<TallenorSceneID, TallenorStoreID> m_SceneStoreData;

        /// <summary>
        /// Besides the scene table, this call builds the A and B test remapping tables. Until it
        /// runs, GetATestAdjustStoreId and GetBTestAdjustStoreId see null tables and return every
        /// id unchanged.
        /// </summary>
        private void InitStoreData()
        {
            m_SceneStoreData = new Dictionary<TallenorSceneID, TallenorStoreID>();
            m_SceneStoreData.Add(TallenorSceneID.Clinic, TallenorStoreID.Doctor);
            m_SceneStoreData.Add(TallenorSceneID.Spa, TallenorStoreID.Spa);

            InitAdjustStoreIds();
        }

        /// <summary>
        /// 获取场景对应的StoreID
        /// </summary>
        /// <param name="sceneID"></param>
        /// <returns></returns>
        public TallenorStoreID GetSceneStoreID(TallenorSceneID sceneID) {
            // Any scene without an entry, such as Map or Makeup, gets AllItems. The id returned
            // here is the base id in either case, because this method does not apply the A/B
            // remapping that IsPurchased and GetStoreIdByDance apply.
            var noneID = TallenorStoreID.AllItems;
            if (m_SceneStoreData.ContainsKey(sceneID)) {
                var storeID = m_SceneStoreData[sceneID];
                return storeID;
            } else {
                return noneID;
            }
        }

        /// <summary>
        /// 判断场景解锁状态
        /// </summary>
        /// <param name="pSceneID"></param>
        /// <returns>The scene lock.</returns>
        public bool IsSceneLock(TallenorSceneID pSceneID)
        {
            // Only Spa and Clinic can ever report locked; every other scene falls through the
            // switch and reports unlocked. For example, Spa is locked exactly when
            // IsPurchased(TallenorStoreID.Spa) is false after the A/B remapping inside
            // IsPurchased.
            bool isLock = false;
            switch (pSceneID)
            {
            case TallenorSceneID.Spa:
                isLock = !IsPurchased(TallenorStoreID.Spa);
                break;

            case TallenorSceneID.Clinic:
                isLock = !IsPurchased(TallenorStoreID.Doctor);
                break;
            }
            return isLock;
        }

        /// <summary>
        /// 检测IAP的解锁状况
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns></returns>
        public bool IsPurchased(TallenorStoreID storeID)
        {
            // Remaps the base id to the product of the current A/B test group before asking the
            // store: under ATest, Spa becomes Spa_A. Ids with no table entry, such as
            // ChallengePack, pass through unchanged. No _A or _B id is a key in either table, so
            // an id already remapped by GetStoreIdByDance comes back as it is and the second remap
            // changes nothing.
            switch (GameABTestControl.Instance.curABTestType) {
                case ABTestType.ATest:
                    storeID = GetATestAdjustStoreId(storeID);
                    break;
                case ABTestType.BTest:
                    storeID = GetBTestAdjustStoreId(storeID);
                    break;
            }
            return StoreControl.IsPurchased(storeID);
        }

        /// <summary>
        /// Reset to false by ClearRvUseState together with the RV flag lists further down.
        /// </summary>
        public bool fitnessUse;
        public int ShowRVCount;
        public bool playerWin;
        public int DressSemester;
        public int DressYear;
        public int DressSceneRvCount;

        /// <summary>
        /// Picks the store pack for a dance style, then remaps it for the A/B group the same way
        /// IsPurchased does. None and any other unlisted style keep the BalletPack default.
        /// ChallengePack has no entry in either remapping table, so it stays ChallengePack in every
        /// group, while Hiphop under BTest becomes HipHopPack_B.
        /// </summary>
        public TallenorStoreID GetStoreIdByDance(DanceType pType) {
            var storeId = TallenorStoreID.BalletPack;
            switch(pType) {
                case DanceType.Ballet:
                    storeId = TallenorStoreID.BalletPack;
                    break;
                case DanceType.Hiphop:
                    storeId = TallenorStoreID.HipHopPack;
                    break;
                case DanceType.Jazz:
                    storeId = TallenorStoreID.JazzPack;
                    break;
                case DanceType.Latin:
                    storeId = TallenorStoreID.LatinPack;
                    break;
				case DanceType.Challenge:
					storeId = TallenorStoreID.ChallengePack;
					break;
            }
            switch (GameABTestControl.Instance.curABTestType) {
                case ABTestType.ATest:
                    storeId = GetATestAdjustStoreId(storeId);
                    break;
                case ABTestType.BTest:
                    storeId = GetBTestAdjustStoreId(storeId);
                    break;
            }
            return storeId; 
        }

        /// <summary>
        /// The dress model's temporary unlock flags are cleared before refreshRvSignal is
        /// dispatched. Anything handling the signal therefore already sees the cleared flags. The
        /// base class release runs last.
        /// </summary>
        public override void ClearRvRelease()
        {
            TallenorRoot.GetInstance<TallenorDressStateModel>().ClearTempUnlockFlags();
            refreshRvSignal.Dispatch();
            base.ClearRvRelease();
        }

        public bool ContestGod;

        private Dictionary<TallenorSceneID, TallenorStoreID> m_SceneStoreData_A;
        /// <summary>
        /// Base product to group-specific product for the A and B test groups. Both tables stay
        /// null until InitAdjustStoreIds runs, and both lookup methods treat null as "no
        /// remapping".
        /// </summary>
        private Dictionary<TallenorStoreID, TallenorStoreID> ATestStoreIdDic;
        private Dictionary<TallenorStoreID, TallenorStoreID> BTestStoreIdDic;

        /// <summary>
        /// Fills both tables with the same eleven base keys, mapped to their _A and _B
        /// counterparts. Dictionary.Add throws on a repeated key, so this must run once per
        /// instance; Init guarantees that through InitStoreData. ChallengePack is not among the
        /// keys.
        /// </summary>
        private void InitAdjustStoreIds() {
            ATestStoreIdDic = new Dictionary<TallenorStoreID, TallenorStoreID>();
            ATestStoreIdDic.Add(TallenorStoreID.FullGame, TallenorStoreID.FullGame_A);
            ATestStoreIdDic.Add(TallenorStoreID.FullVersion, TallenorStoreID.FullVersion_A);
            ATestStoreIdDic.Add(TallenorStoreID.AllItems, TallenorStoreID.AllItems_A);
            ATestStoreIdDic.Add(TallenorStoreID.NoAds, TallenorStoreID.NoAds_A);
            ATestStoreIdDic.Add(TallenorStoreID.Spa, TallenorStoreID.Spa_A);
            ATestStoreIdDic.Add(TallenorStoreID.Doctor, TallenorStoreID.Doctor_A);
            ATestStoreIdDic.Add(TallenorStoreID.UnlimitedTickets, TallenorStoreID.UnlimitedTickets_A);
            ATestStoreIdDic.Add(TallenorStoreID.BalletPack, TallenorStoreID.BalletPack_A);
            ATestStoreIdDic.Add(TallenorStoreID.HipHopPack, TallenorStoreID.HipHopPack_A);
            ATestStoreIdDic.Add(TallenorStoreID.JazzPack, TallenorStoreID.JazzPack_A);
            ATestStoreIdDic.Add(TallenorStoreID.LatinPack, TallenorStoreID.LatinPack_A);

            BTestStoreIdDic = new Dictionary<TallenorStoreID, TallenorStoreID>();
            BTestStoreIdDic.Add(TallenorStoreID.FullGame, TallenorStoreID.FullGame_B);
            BTestStoreIdDic.Add(TallenorStoreID.FullVersion, TallenorStoreID.FullVersion_B);
            BTestStoreIdDic.Add(TallenorStoreID.AllItems, TallenorStoreID.AllItems_B);
            BTestStoreIdDic.Add(TallenorStoreID.NoAds, TallenorStoreID.NoAds_B);
            BTestStoreIdDic.Add(TallenorStoreID.Spa, TallenorStoreID.Spa_B);
            BTestStoreIdDic.Add(TallenorStoreID.Doctor, TallenorStoreID.Doctor_B);
            BTestStoreIdDic.Add(TallenorStoreID.UnlimitedTickets, TallenorStoreID.UnlimitedTickets_B);
            BTestStoreIdDic.Add(TallenorStoreID.BalletPack, TallenorStoreID.BalletPack_B);
            BTestStoreIdDic.Add(TallenorStoreID.HipHopPack, TallenorStoreID.HipHopPack_B);
            BTestStoreIdDic.Add(TallenorStoreID.JazzPack, TallenorStoreID.JazzPack_B);
            BTestStoreIdDic.Add(TallenorStoreID.LatinPack, TallenorStoreID.LatinPack_B);
        }

        /// <summary>
        /// Returns the ATest counterpart when one exists and otherwise the input itself. NoAds
        /// gives NoAds_A, while ChallengePack or an already remapped NoAds_A comes back unchanged.
        /// A null table, before initialisation, also returns the input.
        /// </summary>
        public TallenorStoreID GetATestAdjustStoreId(TallenorStoreID pId) {
            if (ATestStoreIdDic == null || !ATestStoreIdDic.ContainsKey(pId)) {
                return pId;
            } else {
                return ATestStoreIdDic[pId];
            }
        }

        /// <summary>
        /// Same lookup as GetATestAdjustStoreId against the B table. For example, JazzPack becomes
        /// JazzPack_B, and unmapped ids are returned as passed.
        /// </summary>
        public TallenorStoreID GetBTestAdjustStoreId(TallenorStoreID pId) {
            if (BTestStoreIdDic == null || !BTestStoreIdDic.ContainsKey(pId)) {
                return pId;
            } else {
                return BTestStoreIdDic[pId];
            }
        }

        public bool IsFromDanceChallenge;
        public float CurTimeScale = 1f;
        /// <summary>
        /// AppVersion
        /// </summary>
        private string m_AppVersion = "3.0.0";
        /// <summary>
        /// The m_ game state model.
        /// </summary>
        private GameRoleStateModel roleStateModel;
        /// <summary>
        /// The recordstate model.
        /// </summary>
        public GameRecordStateModel recordStateModel;
        /// <summary>
        /// Both signals are created with the instance, so listeners can attach at any time without
        /// a null check.
        /// </summary>
        public Signal DressClothStateSignal = new Signal();
        public Signal<DailyRewardItemData> flyRewardIconSignal = new Signal<DailyRewardItemData>();
        public bool m_IsTaskCanShowTip = true;
        public int m_CurResetSemester = 1;
        public List<GameRoleID> LoadedRole = new List<GameRoleID>();
        /// <summary>
        /// 随机选取NPC
        /// </summary>
        public void RandomClubNPC() {
            // Unity's integer Random.Range excludes its upper bound, so the index is 0, 1 or 2 and
            // each of the three characters has a one in three chance. The result overwrites
            // m_CurClubCharacterID, which otherwise keeps its default of Sam.
            List<CharacterID> npcList = new List<CharacterID>();
            npcList.Add(CharacterID.Brittany);
            npcList.Add(CharacterID.Parker);
            npcList.Add(CharacterID.Sam);
            m_CurClubCharacterID = npcList[UnityEngine.Random.Range(0, npcList.Count)];
        }
        /// <summary>
        /// Init this instance.
        /// </summary>
        private void Init()
        {
            // Both models come from TallenorRoot rather than injection, because this runs inside
            // the constructor.
            roleStateModel = TallenorRoot.GetInstance<GameRoleStateModel>();
            recordStateModel = TallenorRoot.GetInstance<GameRecordStateModel>(); 

            // A stored version that differs from m_AppVersion re-enables the rate-us prompt.
            // ShowRateusPopup checks this flag, so each version change gives the popup another
            // chance.
            if (recordStateModel.AppVersion != m_AppVersion) {
                recordStateModel.rateusEnabled = true;
            }

            // Logs the stored version at error level before it is overwritten below, so the value
            // from the previous run appears in the log.
            UnityEngine.Debug.LogError("~~~~~~~~~~~ recordStateModel.AppVersion is : " + recordStateModel.AppVersion);
            // m_AppVersion holds the same literal, so this block and the one above always fire
            // together: on a first run and whenever the stored version differs.
            if (recordStateModel.AppVersion != "3.0.0") {
                //测试3.0.0出问题才添加这段代码
                recordStateModel.Update3NewUser = false;
            }

            // Written only after both comparisons, so they compare against the version saved by
            // the previous run and not the current one.
            recordStateModel.AppVersion = m_AppVersion;

            // InitSkillData must finish before InitVideoData, because random video data picks
            // moves from the skill tables. The hair-to-hat and hair lists used by the outfit
            // generator are ready by then too. InitVideoData is handed to Loom.QueueOnMainThread
            // as the last step instead of being called inline.
            InitHairWithHat();
            InitPlayer();
            InitRoleData();
            InitStoreData();
            InitSkillData();
            InitGradeNPC();
            Loom.QueueOnMainThread(() =>
            {
                InitVideoData();
            });
        }

        public static bool IsIphoneX()
        {
            // Compares the width-to-height ratio with 16:9 using a strict greater-than. A
            // 2436x1125 screen gives about 2.17, above the 1.78 threshold, so it returns true. A
            // 1920x1080 screen equals 16:9 and returns false, and any portrait screen, where width
            // is less than height, always returns false.
            return (float)Screen.width / Screen.height > (16.0f / 9.0f);
        }

        public static bool IsSafeArea()
        {
            // Returns false whatever the device or screen.
            return false;
        }

        /// <summary>
        /// GameRoleID to the role configuration id string passed to asset and role lookups, with
        /// the mixed-case strings used exactly as written. m_MainRoleNames keeps the four main
        /// roles with display names in a fixed order.
        /// </summary>
        private Dictionary<GameRoleID, string> m_RoleIDDic;
        private List<Pair<GameRoleID, string>> m_MainRoleNames;
        /// <summary>
        /// Used with GameRoleID.Ava by the random outfit generator and GetRoleByVideoData, and with
        /// the current role when the player is copied. Only the nine ids entered in InitPlayer have
        /// entries.
        /// </summary>
        public string GetRoleConfigID(GameRoleID roleId)
        {
            return m_RoleIDDic.GetValue(roleId);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that changes it changes it for
        /// every later reader.
        /// </summary>
        public List<Pair<GameRoleID, string>> MainRoleNames
        {
            get
            {
                return m_MainRoleNames;
            }
        }


        /// <summary>
        /// Inits the role.
        /// </summary>
        private void InitPlayer()
        {
            //可以替换什么角色的映射关系
            m_RoleIDDic = new Dictionary<GameRoleID, string>();
            m_RoleIDDic.Add(GameRoleID.Ava, "Ava");
            m_RoleIDDic.Add(GameRoleID.ClinicModel, "clinicmodel");
            m_RoleIDDic.Add(GameRoleID.Mary, "Mary");
            m_RoleIDDic.Add(GameRoleID.Judi, "Judi");
            m_RoleIDDic.Add(GameRoleID.Cate, "Cate");
            m_RoleIDDic.Add(GameRoleID.Coach, "coach");
            m_RoleIDDic.Add(GameRoleID.Judge, "judge");
            m_RoleIDDic.Add(GameRoleID.Jonny, "jonny");
            m_RoleIDDic.Add(GameRoleID.Teammate, "Teammate");

            // Same order as InitRoleData seeds the basic face entries: Ava, Mary, Judi, Cate.
            m_MainRoleNames = new List<Pair<GameRoleID, string>>();
            m_MainRoleNames.Add(new Pair<GameRoleID, string>(GameRoleID.Ava, "Ava"));
            m_MainRoleNames.Add(new Pair<GameRoleID, string>(GameRoleID.Mary, "Mary"));
            m_MainRoleNames.Add(new Pair<GameRoleID, string>(GameRoleID.Judi, "Judi"));
            m_MainRoleNames.Add(new Pair<GameRoleID, string>(GameRoleID.Cate, "Cate"));
        }

        public TallenorAudioID GetSceneBG(TallenorSceneID sceneID)
        {
            // All four dress-up scenes and Spa share one track, and Club reuses the hip-hop studio
            // track. Show and Contest return None, and any scene not named, such as Makeup or
            // Hairsalon, falls to Bgm_Activities.
            switch (sceneID)
            {
                case TallenorSceneID.Map:
                    return TallenorAudioID.Bgm_Map;
                case TallenorSceneID.DressupBallet:
                case TallenorSceneID.DressupJazz:
                case TallenorSceneID.DressupHiphop:
                case TallenorSceneID.DressupLatin:
                case TallenorSceneID.Spa:
                    return TallenorAudioID.Bgm_DU_SPA;
                case TallenorSceneID.DanceStudioBallet:
                    return TallenorAudioID.Bgm_Studio_Ballet;
                case TallenorSceneID.DanceStudioHiphop:
                    return TallenorAudioID.Bgm_Studio_Hiphop;
                case TallenorSceneID.DanceStudioJazz:
                    return TallenorAudioID.Bgm_Studio_Jazz;
                case TallenorSceneID.DanceStudioLatin:
                    return TallenorAudioID.Bgm_Studio_Latin;
                case TallenorSceneID.Show:
                case TallenorSceneID.Contest:
                    return TallenorAudioID.None;
                case TallenorSceneID.Club:
                    return TallenorAudioID.Bgm_Studio_Hiphop;
                default:
                    return TallenorAudioID.Bgm_Activities;
            }
        }

        public string curVideoJson { get; set; }
        public Texture2D curVideoScreenShot { get; set; }
        public Texture2D curVideoTex { get; set; }

        /// <summary>
        /// Crops the texture through uvRect so it fills the RawImage without stretching, keeping
        /// the visible part centred. Only the axis that overflows is changed, and the other axis
        /// keeps whatever uvRect held before. With no texture it logs and returns, leaving uvRect
        /// as it was.
        /// </summary>
        public void SetRawImageAdjustUV(RawImage pRawImage)
        {
            if (pRawImage.texture == null)
            {
                Debug.LogError("SetRawImageAdjustUV Null " + pRawImage.name);
                return;
            }

            RectTransform rtf = pRawImage.GetComponent<RectTransform>();
            // True when the texture is relatively taller than the rect. In that case fitting the
            // texture to the rect's width leaves extra height to crop; otherwise fitting the
            // height leaves extra width.
            bool widthFit = ((float)pRawImage.texture.height / (float)pRawImage.texture.width) > (rtf.GetHeight() / rtf.GetWidth());
            Rect uvRect = pRawImage.uvRect;
            if (widthFit)
            {
                // The texture height when scaled to the rect's width. The visible fraction is rect
                // height over that, and y centres the visible band. A 500x1000 texture in a
                // 400x400 rect scales to 800 high, so height becomes 0.5 and y becomes 0.25.
                float pTempCurRate = rtf.GetWidth() / pRawImage.texture.width * pRawImage.texture.height;
                uvRect.height = rtf.GetHeight() / pTempCurRate;
                uvRect.y = (Mathf.Abs(1 - uvRect.height) / 2);
            }
            else
            {
                // Mirror of the branch above for a relatively wider texture. A 1000x500 texture in
                // a 400x400 rect scales to 800 wide, so width becomes 400/800 = 0.5 and x becomes
                // |1-0.5|/2 = 0.25, showing the middle half.
                float pTempCurRate = rtf.GetHeight() / pRawImage.texture.height * pRawImage.texture.width;
                uvRect.width = rtf.GetWidth() / pTempCurRate;
                uvRect.x = (Mathf.Abs(1 - uvRect.width) / 2);
            }
            pRawImage.uvRect = uvRect;
        }

        /// <summary>
        /// Matches the eighteen semesters that GetYear accepts and that InitGradeNPC keys. As a
        /// static field it is shared by every instance.
        /// </summary>
        public static int m_MaxCourse = 18;

        public bool IsDebugMode
        {
            get
            {
                // Returns true regardless of any build or runtime setting.
                return true;
            }
        }

        public bool IsGenericSceneGod
        {
            get
            {
                // Returns false regardless of any setting.
                return false;
            }
        }

        public bool m_IsNewTaskOnSceneEnter=false;
        public int m_SceneScore = 0;
        public bool m_IsGenericComplete = false;

        public bool m_ClubSceneUseRV = false;
        public bool m_IsReset;
        public bool m_IsInitGldData;


        /// <summary>
        /// 当前角色信息
        /// </summary>
        /// <value>The current role infos.</value>
        public GameRoleDB curRoleInfos
        {
            // Routes through roleInfos, so simply reading this property can create the current
            // role's working entry and trigger a save.
            get
            {
                return roleInfos(GetRoleId());
            }
        }

        /// <summary>
        /// Returns the working face entry for a role, creating it on first use by copying that
        /// role's basic entry and saving straight away. The copy needs a basic entry for the id;
        /// InitRoleData seeds only Ava, Mary, Judi and Cate, and SetRoleDB reads the basic entry's
        /// fields.
        /// </summary>
        public GameRoleDB roleInfos(GameRoleID pGameRoleID)
        {
            GameRoleDB roleDB = roleStateModel.roleDB.Find(info => info.roleID == pGameRoleID);
            if (roleDB == null)
            {
                roleDB = new GameRoleDB();
                GameRoleDB roleBasicDB = roleStateModel.roleBaiscDB.Find(info => info.roleID == pGameRoleID);
                roleStateModel.roleDB.Add(SetRoleDB(roleDB,roleBasicDB));
                SaveRoleInfos();
            }
            return roleDB;
        }

        /// <summary>
        /// Always returns the basic (default) entry. With isCreate the role's working entry is
        /// reset to those defaults: an existing entry is removed, overwritten and added again, so
        /// it moves to the end of roleDB. This method does not save, so the caller must call
        /// SaveRoleInfos to keep the reset.
        /// </summary>
        public GameRoleDB roleBasicInfos(GameRoleID pGameRoleID,bool isCreate = false)
        {
            GameRoleDB roleBasicDB = roleStateModel.roleBaiscDB.Find(info => info.roleID == pGameRoleID);

            if (isCreate)
            {
                GameRoleDB roleDB = roleStateModel.roleDB.Find(info => info.roleID == pGameRoleID);
                if (roleDB != null)
                {
                    roleStateModel.roleDB.Remove(roleDB);
                }
                else
                {
                    roleDB = new GameRoleDB();
                }
                roleStateModel.roleDB.Add(SetRoleDB(roleDB,roleBasicDB));
            }
            return roleBasicDB;
        }

        /// <summary>
        /// Copies the role id, name and the listed face values from the second argument onto the
        /// first and returns the first. Fields of the first entry that are not listed here keep
        /// their old values.
        /// </summary>
        private GameRoleDB SetRoleDB(GameRoleDB oldRoleDB,GameRoleDB newRoleDB)
        {
            oldRoleDB.roleID = newRoleDB.roleID;
            oldRoleDB.name = newRoleDB.name;

            oldRoleDB.eyeball = newRoleDB.eyeball;
            oldRoleDB.eyebrow = newRoleDB.eyebrow;
            oldRoleDB.skincolor = newRoleDB.skincolor;

            oldRoleDB.facesize = newRoleDB.facesize;
            oldRoleDB.eyesize = newRoleDB.eyesize;
            oldRoleDB.nosesie = newRoleDB.nosesie;
            oldRoleDB.mouthsize = newRoleDB.mouthsize;
            oldRoleDB.hairColorIndex = newRoleDB.hairColorIndex;

            return oldRoleDB;
        }

        /// <summary>
        /// One save point for the role model, used by roleInfos after it creates an entry. Changes
        /// made through roleBasicInfos or to returned entries need an explicit call here to be
        /// stored.
        /// </summary>
        public void SaveRoleInfos()
        {
            roleStateModel.PublicSave();
        }

        /// <summary>
        /// The role id is stored as a string. Enum.IsDefined with a string checks the enum member
        /// names exactly, case included, so "Mary" parses while "mary" or an unknown name falls
        /// back to Ava.
        /// </summary>
        public GameRoleID GetRoleId()
        {
            if (Enum.IsDefined(typeof(GameRoleID), roleStateModel.curRoleId))
                return (GameRoleID)Enum.Parse(typeof(GameRoleID), roleStateModel.curRoleId);
            return GameRoleID.Ava;
        }

        public string GetRoleName()
        {
            // Returns a fixed judge string for each of the four main roles and an empty string for
            // any other role.
            switch (GetRoleId())
            {
                case GameRoleID.Ava:
                    return "judge_04";
                case GameRoleID.Mary:
                    return "judge_03";
                case GameRoleID.Cate:
                    return "judge_05";
                case GameRoleID.Judi:
                    return "judge_06";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 初始化角色数据
        /// </summary>
        private void InitRoleData()
        {
            //防止数据被覆盖
            if (roleStateModel.roleBaiscDB.Count > 0)
                return;

            // Runs only on an empty basic list, so entries already loaded from storage are never
            // overwritten. It seeds the four main roles in the order Ava, Mary, Judi, Cate with
            // the face values written below, and does not save here.
            GameRoleDB normalRoleDB = new GameRoleDB();
            normalRoleDB.roleID = GameRoleID.Ava;
            normalRoleDB.name = "Ava";

            normalRoleDB.eyeball = 0;
            normalRoleDB.eyebrow = 0;
            normalRoleDB.skincolor = 1;
            normalRoleDB.facesize = 1;
            normalRoleDB.eyesize = 5;
            normalRoleDB.nosesie = 1;
            normalRoleDB.mouthsize = 0;
            normalRoleDB.hairColorIndex = 1;

            // normalRoleDB is given a new GameRoleDB before each block, so the four list entries
            // are separate objects. Reusing one instance would leave the list holding the same
            // object four times, all showing the last role's values.
            roleStateModel.roleBaiscDB.Add(normalRoleDB);

            normalRoleDB = new GameRoleDB();
            normalRoleDB.roleID = GameRoleID.Mary;
            normalRoleDB.name = "Mary";

            normalRoleDB.eyeball = 10;
            normalRoleDB.eyebrow = 0;
            normalRoleDB.skincolor = 5;
            normalRoleDB.facesize = 2;
            normalRoleDB.eyesize = 0;
            normalRoleDB.nosesie = 2;
            normalRoleDB.mouthsize = 4;
            normalRoleDB.hairColorIndex = 21;

            roleStateModel.roleBaiscDB.Add(normalRoleDB);

            normalRoleDB = new GameRoleDB();
            normalRoleDB.roleID = GameRoleID.Judi;
            normalRoleDB.name = "Judi";

            normalRoleDB.eyeball = 7;
            normalRoleDB.eyebrow = 9;
            normalRoleDB.skincolor = 0;
            normalRoleDB.facesize = 5;
            normalRoleDB.eyesize = 5;
            normalRoleDB.nosesie = 0;
            normalRoleDB.mouthsize = 2;
            normalRoleDB.hairColorIndex = 3;

            roleStateModel.roleBaiscDB.Add(normalRoleDB);

            normalRoleDB = new GameRoleDB();
            normalRoleDB.roleID = GameRoleID.Cate;
            normalRoleDB.name = "Cate";

            normalRoleDB.eyeball = 6;
            normalRoleDB.eyebrow = 7;
            normalRoleDB.skincolor = 3;
            normalRoleDB.facesize = 0;
            normalRoleDB.eyesize = 2;
            normalRoleDB.nosesie = 5;
            normalRoleDB.mouthsize = 5;
            normalRoleDB.hairColorIndex = 16;

            roleStateModel.roleBaiscDB.Add(normalRoleDB);
        }

        /// <summary>
        /// 获取场景路径
        /// </summary>
        /// <param name="pSceneId"></param>
        /// <returns></returns>
        private List<string> GetRandomStageData(TallenorSceneID pSceneId, DanceType pType)
        {
            // Builds the stage piece names for a random video. The content depends only on the
            // style, except that Contest gets nothing.
            List<string> pItems = new List<string>();
            // Contest videos get an empty list, so RandomVideoData stores an empty stage array for
            // them.
            if (pSceneId == TallenorSceneID.Contest)
            {
            }
            else
            {
                switch (pType)
                {
                    case DanceType.Ballet:
                        // Each segment rolls its own number from 1 to 4, formatted to three
                        // digits. One call can give ballet_003_01, ballet_001_02 and
                        // ballet_004_03, followed by ballet_base and show.
                        pItems.Add(string.Format("ballet_{0:D3}_01", UnityEngine.Random.Range(1, 5)));
                        pItems.Add(string.Format("ballet_{0:D3}_02", UnityEngine.Random.Range(1, 5)));
                        pItems.Add(string.Format("ballet_{0:D3}_03", UnityEngine.Random.Range(1, 5)));
                        pItems.Add(string.Format("ballet_base"));
                        pItems.Add(string.Format("show"));
                        break;
                    case DanceType.Hiphop:
                        pItems.Add(string.Format("hiphop_{0:D3}_01", UnityEngine.Random.Range(1, 5)));
                        pItems.Add(string.Format("hiphop_{0:D3}_02", UnityEngine.Random.Range(1, 5)));
                        pItems.Add(string.Format("hiphop_base"));
                        pItems.Add(string.Format("show"));
                        break;
                    case DanceType.Jazz:
                        // Jazz and Latin get only the show piece. Challenge, None and any other
                        // style match no case and return an empty list.
                        pItems.Add(string.Format("show"));
                        break;
                    case DanceType.Latin:
                        pItems.Add(string.Format("show"));
                        break;
                }
            }
            return pItems;
        }

        /// <summary>
        /// Builds a random list of timed effects for a style in four groups: body or stage effects,
        /// hand effects, audio effects, and an optional light or foot effect. Each entry is created
        /// with its third constructor argument true.
        /// </summary>
        public List<GameSceneEffectData> GetRandomEffectList(DanceType pType) {
            List<GameSceneEffectData> pItems = new List<GameSceneEffectData>();
            // The integer Random.Range excludes 4, so the group has 1 to 3 entries.
            int tempXunhuanCount = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < tempXunhuanCount; i++) {
                // Both bounds are integers, so this is the integer overload: whole numbers 1 to
                // 14, stored as float.
                float pTempTime = UnityEngine.Random.Range(1, 15);
                string pTempStr = string.Empty;
                switch (pType)
                {
                    case DanceType.Ballet:
                        // Jazz reuses the ballet body names, and Latin and Challenge reuse the
                        // hip-hop stage names, so for example Ballet_Effect_Body_003. A style that
                        // matches no case leaves the name empty and still adds the entry.
                        pTempStr = string.Format("Ballet_Effect_Body_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
                    case DanceType.Hiphop:
                        pTempStr = string.Format("Hiphop_Effect_Stage_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
                    case DanceType.Jazz:
                        pTempStr = string.Format("Ballet_Effect_Body_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
                    case DanceType.Latin:
                        pTempStr = string.Format("Hiphop_Effect_Stage_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
					case DanceType.Challenge:
						pTempStr = string.Format("Hiphop_Effect_Stage_{0:D3}", UnityEngine.Random.Range(1, 5));
						break;
                }
                GameSceneEffectData pEffectData = new GameSceneEffectData(pTempTime, pTempStr, true);
                pItems.Add(pEffectData);
            }
            // Second group, 1 to 3 hand effects. The name pattern is the same for every listed
            // style.
            tempXunhuanCount = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < tempXunhuanCount; i++) {
                float pTempTime = UnityEngine.Random.Range(1, 15);
                string pTempStr = string.Empty;
                switch (pType) {
                    case DanceType.Ballet:
                        pTempStr = string.Format("Common_Effect_Hand_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
                    case DanceType.Hiphop:
                        pTempStr = string.Format("Common_Effect_Hand_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
                    case DanceType.Jazz:
                        pTempStr = string.Format("Common_Effect_Hand_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
                    case DanceType.Latin:
                        pTempStr = string.Format("Common_Effect_Hand_{0:D3}", UnityEngine.Random.Range(1, 5));
                        break;
					case DanceType.Challenge:
						pTempStr = string.Format("Common_Effect_Hand_{0:D3}", UnityEngine.Random.Range(1, 5));
						break;
                }
                GameSceneEffectData pEffectData = new GameSceneEffectData(pTempTime, pTempStr, true);
                pItems.Add(pEffectData);
            }
            // Range(1, 3) gives 1 or 2 audio entries, each named with 001 or 002.
            tempXunhuanCount = UnityEngine.Random.Range(1, 3);
            for (int i = 0; i < tempXunhuanCount; i++) {
                float pTempTime = UnityEngine.Random.Range(1, 15);

                string pTempStr = string.Format("Common_Effect_Audio_{0:D3}", UnityEngine.Random.Range(1, 3));
                GameSceneEffectData pEffectData = new GameSceneEffectData(pTempTime, pTempStr, true);
                pItems.Add(pEffectData);
            }
            // Unity's Random.value lies in [0, 1], so this extra light or foot effect appears
            // about half the time, with its number from 1 to 3.
            bool isShow = UnityEngine.Random.value > 0.5f;
            if (isShow) {
                float pTempTime = UnityEngine.Random.Range(1, 15);
                string pTempStr = string.Empty;
                switch (pType) {
                    case DanceType.Ballet:
                        pTempStr = string.Format("Ballet_Effect_LightShadow_{0:D3}", UnityEngine.Random.Range(1, 4));
                        break;
                    case DanceType.Hiphop:
                        pTempStr = string.Format("Effect_Foot_{0:D3}", UnityEngine.Random.Range(1, 4));
                        break;
                    case DanceType.Jazz:
                        pTempStr = string.Format("Ballet_Effect_LightShadow_{0:D3}", UnityEngine.Random.Range(1, 4));
                        break;
                    case DanceType.Latin:
                        pTempStr = string.Format("Effect_Foot_{0:D3}", UnityEngine.Random.Range(1, 4));
                        break;
					case DanceType.Challenge:
						pTempStr = string.Format("Effect_Foot_{0:D3}", UnityEngine.Random.Range(1, 4));
						break;
                }
                GameSceneEffectData pEffectData = new GameSceneEffectData(pTempTime, pTempStr, true);
                pItems.Add(pEffectData);
            }
            // Holds between 3 and 9 entries: 1–3, 1–3, 1–2, then 0–1.
            return pItems;
        }

        /// <summary>
        /// Picks four moves at random with replacement, so the same move can appear more than once.
        /// A style with no move table gets an empty list from GetSkillItemList; Random.Range(0, 0)
        /// returns 0 and indexing that empty list throws.
        /// </summary>
        private List<GameSkillsData> GetRandomAnimData(DanceType pType)
        {
            List<GameSkillsData> pItems = new List<GameSkillsData>();
            List<GameSkillsData> skillItemlist = GetSkillItemList(pType);

            for (int i = 0; i < 4; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, skillItemlist.Count);
                pItems.Add(skillItemlist[randomIndex]);
            }
            return pItems;
        }

        /// <summary>
        /// 获取一个服装数据数组，index [0] - [3] 从顶至底
        /// </summary>
        /// <param name="danceType">Danceup</param>
        /// <returns></returns>
        public List<string> GetRandomDressData(DanceType danceType = DanceType.Ballet)
        {
            // The role holder is always Ava's, whatever role is current, so every random outfit
            // uses item ids from Ava's dress set.
            TallenorAssetControl instance = TallenorRoot.GetInstance<TallenorAssetControl>();
            TallenorAssetConfigHolder holder = instance.ConfigHolder;
            TallenorRoleHolder roleHolder = holder.GetRoleHolder(GetRoleConfigID(GameRoleID.Ava));
            List<string> itemList = new List<string>();
            TallenorRoleDressItemHolder itemhold;

            int pTempRandomCount = 0;
            string pTempHairStr = string.Empty;
            // Hip-hop outfit: bottom, then a jacket or a top with even odds, then shoes and a hair
            // id, giving four items before any hat.
            if (danceType == DanceType.Hiphop)
            {
                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "bottom");
                itemList.Add(itemhold.id);
                pTempRandomCount = UnityEngine.Random.Range(0, 2);
                if (pTempRandomCount == 0)
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "jackets");
                    itemList.Add(itemhold.id);
                }
                else
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "top");
                    itemList.Add(itemhold.id);
                }
                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "shoes");
                itemList.Add(itemhold.id);

                pTempRandomCount = UnityEngine.Random.Range(0, hiphopHairList.Count);
                pTempHairStr = hiphopHairList[pTempRandomCount];
                itemList.Add(pTempHairStr);
            }
            else if (danceType == DanceType.Ballet)
            {
                // Ballet outfit: either skirt, leotard and tights, or a suit top with its matching
                // bottom and tights. Shoes and hair follow, giving five items.
                pTempRandomCount = UnityEngine.Random.Range(0, 2);
                if (pTempRandomCount == 0)
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "ballet", "skirts");
                    itemList.Add(itemhold.id);
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "ballet", "leotards");
                    itemList.Add(itemhold.id);
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "ballet", "tights");
                    itemList.Add(itemhold.id);
                }
                else
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "ballet", "suittop");
                    itemList.Add(itemhold.id);
                    // The bottom and tights ids are derived by replacing suittop in the picked id
                    // rather than by a holder lookup. The asset set must therefore contain
                    // suitbottom and suittight items named the same way as each suit top.
                    itemList.Add(itemhold.id.Replace("suittop", "suitbottom"));
                    itemList.Add(itemhold.id.Replace("suittop", "suittight"));
                }
                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "ballet", "shoes");
                itemList.Add(itemhold.id);

                pTempRandomCount = UnityEngine.Random.Range(0, balletHairList.Count);
                pTempHairStr = balletHairList[pTempRandomCount];
                itemList.Add(pTempHairStr);
            }
            else if (danceType == DanceType.Jazz)
            {
                // Jazz outfit: shoes, top, bottom, tights and hair, giving five items with no
                // choice between variants.
                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "jazz", "shoes");
                itemList.Add(itemhold.id);

                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "jazz", "top");
                itemList.Add(itemhold.id);

                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "jazz", "bottom");
                itemList.Add(itemhold.id);

                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "jazz", "tights");
                itemList.Add(itemhold.id);

                pTempRandomCount = UnityEngine.Random.Range(0, jazzHairList.Count);
                pTempHairStr = jazzHairList[pTempRandomCount];
                itemList.Add(pTempHairStr);
            }
            else if (danceType == DanceType.Challenge)
            {
                // Challenge builds exactly the same outfit as Hiphop, drawing on the hip-hop items
                // and hair list.
                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "bottom");
                itemList.Add(itemhold.id);
                pTempRandomCount = UnityEngine.Random.Range(0, 2);
                if (pTempRandomCount == 0)
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "jackets");
                    itemList.Add(itemhold.id);
                }
                else
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "top");
                    itemList.Add(itemhold.id);
                }
                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "hiphop", "shoes");
                itemList.Add(itemhold.id);

                pTempRandomCount = UnityEngine.Random.Range(0, hiphopHairList.Count);
                pTempHairStr = hiphopHairList[pTempRandomCount];
                itemList.Add(pTempHairStr);
            }
            else
            {
                // Every style not handled above lands here, including Latin and None. The outfit
                // is shoes, then top and bottom or a single dress with even odds, then hair: four
                // or three items.
                itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "latin", "shoes");
                itemList.Add(itemhold.id);
                pTempRandomCount = UnityEngine.Random.Range(0, 2);
                if (pTempRandomCount == 0)
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "latin", "top");
                    itemList.Add(itemhold.id);
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "latin", "bottom");
                    itemList.Add(itemhold.id);
                }
                else
                {
                    itemhold = holder.GetRoleRandomItemHolder(roleHolder.dressId, "latin", "dress");
                    itemList.Add(itemhold.id);
                }

                pTempRandomCount = UnityEngine.Random.Range(0, latinHairList.Count);
                pTempHairStr = latinHairList[pTempRandomCount];
                itemList.Add(pTempHairStr);
            }

            //有帽子发型的附加帽子道具
            if (hairWithHatDic.ContainsKey(pTempHairStr)) {
                itemList.Add(hairWithHatDic[pTempHairStr]);
            }
            return itemList;
        }

        //不同舞蹈的随机发型数据组
        public List<string> balletHairList = new List<string>{
            "hair_013_001","hair_014_001","hair_015_001","hair_016_001","hair_017_001","hair_018_001","hair_019_001","hair_020_001",
        };
        
        /// <summary>
        /// Twenty-three ids. Those from hair_024_001 to hair_033_001 are keys in hairWithHatDic, so
        /// drawing one of them adds a headdress to the outfit.
        /// </summary>
        public List<string> hiphopHairList = new List<string>{
            "hair_001_001","hair_002_001","hair_003_001","hair_004_001","hair_005_001","hair_006_001","hair_007_001","hair_008_001","hair_009_001","hair_010_001","hair_011_001","hair_012_001",
            "hair_023_001","hair_024_001","hair_025_001","hair_026_001","hair_027_001","hair_028_001","hair_029_001","hair_030_001","hair_031_001","hair_032_001","hair_033_001",
        };

        /// <summary>
        /// Fifteen ids, none of which has a hat entry.
        /// </summary>
        public List<string> jazzHairList = new List<string>{
            "hair_005_001","hair_007_001","hair_008_001","hair_010_001","hair_012_001","hair_013_001","hair_014_001","hair_015_001","hair_016_001",
            "hair_017_001","hair_018_001","hair_019_001","hair_020_001","hair_021_001","hair_022_001"
        };

        /// <summary>
        /// Fourteen ids, none of which has a hat entry.
        /// </summary>
        public List<string> latinHairList = new List<string>{
            "hair_003_001","hair_007_001","hair_008_001","hair_012_001","hair_013_001","hair_014_001","hair_015_001","hair_016_001",
            "hair_017_001","hair_018_001","hair_019_001","hair_020_001","hair_021_001","hair_022_001"
        };
        /// <summary>
        /// Field initializers run before the constructor body, so hairWithHatDic already exists
        /// when Init calls this, even though it is declared further down. Dictionary.Add throws on
        /// a repeated key, so this may run only once per instance.
        /// </summary>
        private void InitHairWithHat() {
            hairWithHatDic.Add("hair_024_001", "hiphop_headdress_001_001");
            hairWithHatDic.Add("hair_025_001", "hiphop_headdress_002_001");
            hairWithHatDic.Add("hair_026_001", "hiphop_headdress_003_001");
            hairWithHatDic.Add("hair_027_001", "hiphop_headdress_004_001");
            hairWithHatDic.Add("hair_028_001", "hiphop_headdress_005_001");
            hairWithHatDic.Add("hair_029_001", "hiphop_headdress_006_001");
            hairWithHatDic.Add("hair_030_001", "hiphop_headdress_007_001");
            hairWithHatDic.Add("hair_031_001", "hiphop_headdress_008_001");
            hairWithHatDic.Add("hair_032_001", "hiphop_headdress_009_001");
            hairWithHatDic.Add("hair_033_001", "hiphop_headdress_010_001");
        }
        //不同发型对应的道具数据组
        public Dictionary<string,string> hairWithHatDic = new Dictionary<string, string>();
        /// <summary>
        /// 随机获取一组化妆数据
        /// </summary>
        /// <returns></returns>
        private List<GameCharacterMakeupData> GetRandomMakeUpDate() {
            // One entry for each of nine makeup categories, each with a random index. Eight use 0
            // to 11, since the upper bound is excluded, and Eyeshadow uses 0 to 12.
            return new List<GameCharacterMakeupData>() {
                new GameCharacterMakeupData(TallenorMakeupCategory.Cheek, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Lipgloss, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Lipstick, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Painting, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Eyebrow, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Eyecolor, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Eyelash, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Eyeline, UnityEngine.Random.Range(0, 12)),
                new GameCharacterMakeupData(TallenorMakeupCategory.Eyeshadow, UnityEngine.Random.Range(0, 13))
            };
        }

        /// <summary>
        /// Collider layouts per cloth object name, read by AddColliderForCloth. Being injected, it
        /// is only available after construction.
        /// </summary>
        [Inject]
        public GameClothColliderData gameClothColliderData
        {
            get;
            set;
        }

        /// <summary>
        /// Coroutine that waits for the end of the current frame before adding colliders. It has
        /// effect only when started through StartCoroutine on a MonoBehaviour.
        /// </summary>
        public IEnumerator AddCloth(TallenorRoleEntity tRole)
        {
            yield return new WaitForEndOfFrame();
            AddColliderForCloth(tRole);
        }

        public void AddColliderForCloth(TallenorRoleEntity tRole)
        {
            // DestroyImmediate instead of Destroy matters here. The collider list handed to the
            // cloth at the end is collected again under Bip001, and a deferred Destroy would leave
            // the old capsules in that list. Every capsule under Bip001 is removed, not only ones
            // this method added.
            CapsuleCollider[] oldColliders = tRole.Dress.GetBone("Bip001").GetComponentsInChildren<CapsuleCollider>();
            if (oldColliders.Length > 0)
            {
                for (int i = 0; i < oldColliders.Length; i++)
                {
                    UnityEngine.Object.DestroyImmediate(oldColliders[i]);
                }
            }

            string clothName = string.Empty;
            // Only the first Cloth found under the role is set up. With no Cloth the method
            // returns after the old capsules have been removed, leaving none.
            Cloth cloth = tRole.GetComponentInChildren<Cloth>();
            if (cloth != null)
            {
                clothName = cloth.transform.name;
            }
            else
            {
                return;
            }

            // Each record becomes a capsule on the named bone, with its centre, radius, height and
            // axis; Unity's direction uses 0, 1 and 2 for X, Y and Z. GetBone must find each named
            // bone, since its gameObject is used directly.
            ClothColliderData[] colliderDatas = gameClothColliderData.GetClothColliders(clothName);
            for (int i = 0; i < colliderDatas.Length; i++)
            {
                Transform bone = tRole.Dress.GetBone(colliderDatas[i].boneName);
                Vector3 center = new Vector3(colliderDatas[i].centerX, colliderDatas[i].centerY, colliderDatas[i].centerZ);
                CapsuleCollider capsule = bone.gameObject.AddComponent<CapsuleCollider>();
                capsule.center = center;
                capsule.radius = colliderDatas[i].radius;
                capsule.height = colliderDatas[i].height;
                capsule.direction = colliderDatas[i].direction;
            }

            // The cloth receives every capsule found under Bip001 at this moment. A capsule added
            // to a bone outside that hierarchy would exist but would not collide with the cloth.
            cloth.capsuleColliders = tRole.Dress.GetBone("Bip001").GetComponentsInChildren<CapsuleCollider>();
            // The control component is added once, so repeated calls for the same cloth do not
            // stack copies.
            if (cloth.GetComponent<DressClothControl>() == null)
            {
                cloth.gameObject.AddComponent<DressClothControl>();
            }
        }

        /// <summary>
        /// Seeds the ranking list with fifty random videos only while it is empty, so saved
        /// rankings are kept. Each video is stored as a LitJson string.
        /// </summary>
        public void InitVideoData() {
            GameVideoRecordModel recordModel = TallenorRoot.GetInstance<GameVideoRecordModel>();

            List<string> infoList = new List<string>();
            if (recordModel.RankVideoList.Count <= 0) {
                for (var i = 0; i < 50; i++) {
                    // Reads GameRoleDB.GamePlayersName at indices 0 to 49, so that list needs at
                    // least fifty names. Passing DanceType.None makes RandomVideoData pick the
                    // style at random for each video.
                    var videoData = RandomVideoData(false, DanceType.None, GameRoleDB.GamePlayersName[i]);
                    infoList.Add(JsonMapper.ToJson(videoData));
                }
                recordModel.RankVideoList = infoList;
            }
        }

        /// <summary>
        /// Builds one random video record with the player's side, the opposing dancer's side and
        /// the stage data. pIsShow selects Show instead of Contest, and a dance type of None means
        /// a random style.
        /// </summary>
        public GameVideoData RandomVideoData(bool pIsShow = false, DanceType pDanceType = DanceType.None, string pName = "TempRoleName") {
            GameVideoData gvdvVideoData = new GameVideoData();
            gvdvVideoData.m_SceneId = pIsShow ? TallenorSceneID.Show : TallenorSceneID.Contest;

            DanceType pType = DanceType.Ballet;
            if (pDanceType == DanceType.None) {
                // The integer Random.Range excludes 5, so the stored style number is 1 to 4 and is
                // then cast to DanceType for the generators below.
                gvdvVideoData.m_DanceType = UnityEngine.Random.Range(1, 5);
                pType = (DanceType)gvdvVideoData.m_DanceType;
            } else {
                gvdvVideoData.m_DanceType = (int)pDanceType;
                pType = pDanceType;
            }

            gvdvVideoData.likeBase = new LikesBase();

            GameCharacterVideoData playerCharData = new GameCharacterVideoData();
            playerCharData.m_CurRoleData = GameRoleDB.RandomRoleDB();
            playerCharData.m_CurRoleData.name = pName;
            playerCharData.m_CurPlayerDressData = GetRandomDressData(pType);
            // Teammate clothes come from a second, independent roll, so they normally differ from
            // the lead dancer's outfit.
            gvdvVideoData.m_PlayerTeamatesClothes = GetRandomDressData(pType);
            gvdvVideoData.m_CurCharacterData = playerCharData;
            gvdvVideoData.m_PlayerCrewIndex = 1;

            //编排模式下的NPC数据
            GameCharacterVideoData npcCharData = new GameCharacterVideoData();
            // The opposing side always dances a different one of the four main styles, from
            // GetBattlerDanceType.
            DanceType battlerDanceTpye = GetBattlerDanceType(pType);
            //拉取NPC舞者名称，等级等数据
            npcCharData.m_CurRoleData = GameRoleDB.RandomRoleDB();
            npcCharData.m_CurPlayerDressData = GetRandomDressData(battlerDanceTpye);
            gvdvVideoData.m_BattlerTeammatesCloths = GetRandomDressData(battlerDanceTpye);
            gvdvVideoData.m_BattlerCharacterData = npcCharData;
            gvdvVideoData.m_BattlerCrewIndex = 1;

            //场景数据
            GameSceneVideoData sceneStageData = new GameSceneVideoData();
            // A show video gets only a random rival track, from dance_01 to dance_05. Contest
            // videos get teammate faces and per-style music instead.
            if (pIsShow) {
                sceneStageData.m_BattlerMusicName = string.Format("bgm/dance_{0:D2}", UnityEngine.Random.Range(1, 6));
            } else {

                // Each RandomBattlerData call makes a new random face, so all four teammate faces
                // are rolled independently.
                gvdvVideoData.m_PlayerTeammate01FaceData = RandomBattlerData().m_CurRoleData;
                gvdvVideoData.m_PlayerTeammate02FaceData = RandomBattlerData().m_CurRoleData;

                gvdvVideoData.m_BattlerTeammate01FaceData = RandomBattlerData().m_CurRoleData;
                gvdvVideoData.m_BattlerTeammate02FaceData = RandomBattlerData().m_CurRoleData;

                sceneStageData.m_PlayerMusicName =  GetRandomMusic(pType);
                sceneStageData.m_BattlerMusicName = GetRandomMusic(battlerDanceTpye);
                sceneStageData.m_CurBattlerSkillData = new List<GameSkillsData>();
            }
            // Stage names depend on the scene id set at the start: a contest video gets an empty
            // array, while a show video gets the style's piece list.
            sceneStageData.m_CurDanceStageData = GetRandomStageData(gvdvVideoData.m_SceneId, pType).ToArray();

            sceneStageData.m_CurPlayerEffectData = GetRandomEffectList(pType);
            
            // Four moves drawn with replacement from the player style's move table.
            sceneStageData.m_CurPlayerSkillData = GetRandomAnimData(pType);
            gvdvVideoData.m_CurSceneData = sceneStageData;
            
            return gvdvVideoData;
        }

        /// <summary>
        /// Builds a music path as the style prefix, an underscore and a number from 1 to 6, for
        /// example bgm/Jazz/jazz_3. Challenge shares the hip-hop folder. A style with no prefix,
        /// such as None, gives only the suffix, like _4.
        /// </summary>
        public string GetRandomMusic(DanceType danceType) {
            string pMusicPath = string.Empty;
            string pRandomMusicPath = string.Empty;
            if (danceType == DanceType.Ballet) {
                pRandomMusicPath = "bgm/Ballet/ballet";
            } else if(danceType == DanceType.Hiphop){
                pRandomMusicPath = "bgm/Hiphop/hiphop";
            } else if (danceType == DanceType.Jazz) {
                pRandomMusicPath = "bgm/Jazz/jazz";
            } else if (danceType == DanceType.Latin) {
                pRandomMusicPath = "bgm/Latin/latin";
            } else if (danceType == DanceType.Challenge) {
                pRandomMusicPath = "bgm/Hiphop/hiphop";
            }
            int pRanNum = UnityEngine.Random.Range(1, 7);
            pMusicPath = string.Format("{0}_{1}", pRandomMusicPath, pRanNum.ToString());
            return pMusicPath;
        }

        /// <summary>
        /// A complete random character: face, ballet outfit and random makeup. It is the only
        /// generator here that fills makeup data.
        /// </summary>
        public GameCharacterVideoData RandomCharacterData() {
            return new GameCharacterVideoData() {
                m_CurRoleData = GameRoleDB.RandomRoleDB(),
                m_CurPlayerDressData = GetRandomDressData(DanceType.Ballet),
                m_CurPlayerMakeupData = GetRandomMakeUpDate()
            };
        }

        /// <summary>
        /// Like RandomCharacterData but with the crew and battler face generator and no makeup
        /// list.
        /// </summary>
        public GameCharacterVideoData RandomCrewData() {
            return new GameCharacterVideoData() {
                m_CurRoleData = GameRoleDB.RandomBattlerOrCrewDB(),
                m_CurPlayerDressData = GetRandomDressData(DanceType.Ballet)
            };
        }

        /// <summary>
        /// Face data only, with no outfit or makeup. RandomVideoData uses it just for teammate
        /// faces.
        /// </summary>
        public GameCharacterVideoData RandomBattlerData() {
            return new GameCharacterVideoData() {
                m_CurRoleData = GameRoleDB.RandomRoleDB(),
            };
        }

        /// <summary>
        /// 比赛时获取一种随机的非自己的舞种
        /// </summary>
        /// <param name="playerType">主角舞种</param>
        /// <returns></returns>
        private DanceType GetBattlerDanceType(DanceType playerType) {

            // Challenge is never a candidate, so the opposing style is always one of these four.
            List<DanceType> battlerTypes = new List<DanceType>(){
                DanceType.Ballet,
                DanceType.Hiphop,
                DanceType.Latin,
                DanceType.Jazz
            };

            DanceType type = DanceType.None;
            bool isGetBattlerType = false;
            // Rejection sampling: it draws until the pick differs from the player's style. If the
            // player's style is in the list, each draw succeeds with probability 3/4, about 1.33
            // draws on average. For Challenge or None the first draw is accepted.
            while (!isGetBattlerType) {
                type = battlerTypes[UnityEngine.Random.Range(0, battlerTypes.Count)];

                if (type != playerType) {
                    isGetBattlerType = true;
                }
            }

            return type;
        }

        /// <summary>
        /// Turns the character part of a video record into a temporary role entity. It dresses the
        /// role, applies face shaping and makeup when present, then the hair colour.
        /// </summary>
        public TallenorRoleEntity GetRoleByVideoData(GameVideoData pVideoData) {
            TallenorRoleControl roleControl = TallenorRoot.GetInstance<TallenorRoleControl>();
            ShapingRoleData shapingData = TallenorRoot.GetInstance<ShapingRoleData>();
            string pRoleID = GetRoleConfigID(GameRoleID.Ava);
            // Always built from Ava's configuration id, passed as both arguments, whatever role
            // the video describes.
            TallenorRoleEntity role = roleControl.CreateTempRole(pRoleID, pRoleID);
            GameCharacterVideoData charVData = pVideoData.m_CurCharacterData;
            role.Dress.AddDressItem(charVData.m_CurPlayerDressData);
            // Face shaping is skipped when the record has no role data, but the hair colour call
            // at the end reads m_CurRoleData as well, so records passed here need role data.
            if (charVData.m_CurRoleData != null) {
                shapingData.SetEyeSize(role, charVData.m_CurRoleData.eyesize, false);
                shapingData.SetFaceSize(role, charVData.m_CurRoleData.facesize, false);
                shapingData.SetMouthSize(role, charVData.m_CurRoleData.mouthsize, false);
                shapingData.SetNoseSize(role, charVData.m_CurRoleData.nosesie, false);
                shapingData.SetSkinColor(role, charVData.m_CurRoleData.skincolor, false);
            }
            if (charVData.m_CurPlayerMakeupData != null) {
                // Seven of the nine makeup categories are applied; Eyebrow and Eyecolor entries
                // are not read. A category absent from the list makes Find return null, and that
                // null is passed on to the setter.
                shapingData.SetMakeupCheek(role, charVData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Cheek));
                shapingData.SetMakeupEyelash(role, charVData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Eyelash));
                shapingData.SetMakeupEyeline(role, charVData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Eyeline));
                shapingData.SetMakeupEyeshadow(role, charVData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Eyeshadow));
                shapingData.SetMakeupLipgloss(role, charVData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Lipgloss));
                shapingData.SetMakeupLipstick(role, charVData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Lipstick));
                shapingData.SetMakeupPainting(role, charVData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Painting));

                // Runs only when makeup data was present, after all the makeup setters.
                shapingData.ClearPaintKit();
            }
            HairColorData.Instance.SetHairMaterial(role,charVData.m_CurRoleData.hairColorIndex);
            return role;
        }
        public void InitSceneStage(int categoryIndex, int itemIndex, Transform parentTrans)
        {
        }
        /// <summary>
        /// 是否完成游戏开始流程
        /// </summary>
        public bool FirstTimeFlowFinished
        {
            get
            {
                // Comes straight from the persisted record, so it holds across sessions.
                return recordStateModel.FlowCompleted;
            }
        }

        /// <summary>
        /// Makeup choices per role, held in memory only; this class never writes them to
        /// recordStateModel.
        /// </summary>
        private Dictionary<GameRoleID, List<GameCharacterMakeupData>> mCurRoleMakeupDatasDic = new Dictionary<GameRoleID, List<GameCharacterMakeupData>>();

        /// <summary>
        /// Creates an empty list for the current role on first access, so writers always get a list
        /// stored in the dictionary. GetRoleId is evaluated on each of the three lookups.
        /// </summary>
        private List<GameCharacterMakeupData> m_CurRoleMakeupDatas
        {
            get
            {
                if (!mCurRoleMakeupDatasDic.ContainsKey(GetRoleId()))
                {
                    mCurRoleMakeupDatasDic.Add(GetRoleId(), new List<GameCharacterMakeupData>());
                }
                return mCurRoleMakeupDatasDic[GetRoleId()];
            }
        }

        /// <summary>
        /// Unlike m_CurRoleMakeupDatas, this creates nothing. For a role with no choices yet it
        /// returns a new empty list that is not stored, so additions to it are lost. For a role
        /// with choices it returns the live stored list.
        /// </summary>
        public List<GameCharacterMakeupData> GetCurRoleMakeupData {
            get {
                GameRoleID roleId = GetRoleId();
                List<GameCharacterMakeupData> datas = new List<GameCharacterMakeupData>();
                if (mCurRoleMakeupDatasDic.ContainsKey(roleId)) {
                    datas = mCurRoleMakeupDatasDic[roleId];
                }
                return datas;
            }
        }

        /// <summary>
        /// Two flags each. ClearRvUseState replaces the lists rather than clearing them, so a
        /// caller holding an old reference keeps its old values.
        /// </summary>
        public List<bool> styleRvUse = new List<bool>(){ false, false };
        public List<bool> fitnessRvUse = new List<bool>(){ false, false };
        public List<bool> floorRvUse = new List<bool>(){ false, false };
        /// <summary>
        /// Cleared by ClearRvUseState and SetContestScore.
        /// </summary>
        public Dictionary<ScoreType, int> ContestScores = new Dictionary<ScoreType, int>();
        public string YearSemesterStr = string.Empty;
        public string showFinalGrade = string.Empty;

        /// <summary>
        /// Clears the rv use state.
        /// </summary>
        public void ClearRvUseState()
        {
            // Resets the per-round RV bookkeeping: fitnessUse, the three two-flag lists and
            // ContestScores.
            fitnessUse = false;

            styleRvUse = new List<bool>(){ false, false };
            fitnessRvUse = new List<bool>(){ false, false };
            floorRvUse = new List<bool>(){ false, false };
            ContestScores.Clear();
        }

        /// <summary>
        /// Sets the contest score.
        /// </summary>
        /// <param name="times">Times.</param>
        public void SetContestScore(int times)
        {
            ContestScores.Clear();
        }

        /// <summary>
        /// rank等级
        /// </summary>
        /// <param name="pScore"></param>
        /// <returns></returns>
        public int RankNum(int pScore = 100)
        {
            // Lower number is the better rank: above 240 gives 1 and 121 to 240 gives 2.
            // Everything else gives 3, including the default of 100; 240 gives 2 and 241 gives 1.
            if (pScore > 240)
                return 1;
            if (pScore > 120)
                return 2;
            return 3;
        }

        public float GetSemesterPointCount(int semester)
        {
            // Returns 100 for every semester.
            return 100;
        }

        /// <summary>
        /// Semesters 1–3 are year 1, 4–8 year 2, 9–13 year 3 and 14–18 year 4; anything outside
        /// 1–18 returns 0. Semester 9 gives year 3, for example.
        /// </summary>
        public int GetYear(int pSemester)
        {
            int year = 0;
            if (pSemester >= 1 && pSemester <= 3)
            {
                year = 1;
            }
            if (pSemester >= 4 && pSemester <= 8)
            {
                year = 2;
            }
            if (pSemester >= 9 && pSemester <= 13)
            {
                year = 3;
            }
            if (pSemester >= 14 && pSemester <= 18)
            {
                year = 4;
            }

            return year;
        }


        /// <summary>
        /// Converts an overall semester to its position within the given year by subtracting the
        /// semesters of earlier years (0, 3, 8 or 13). Semester 9 in year 3 gives 1, and 18 in year
        /// 4 gives 5. A year outside 1–4 returns 0.
        /// </summary>
        public int GetSemester(int pSemester, int pYear)
        {
            int index = 0;

            switch (pYear)
            {
                case 1:
                    index = pSemester;
                    break;
                case 2:
                    index = pSemester - 3;
                    break;
                case 3:
                    index = pSemester - 8;
                    break;
                case 4:
                    index = pSemester - 13;
                    break;
            }
            return index;
        }

        public int gymStars = 0;
        public List<int> gymTypeList;

        public bool showSceneComplete=false;
        public TallenorSceneID curCompleteScene;
        public int curGetStarCount;

        /// <summary>
        /// 获取评级文字描述
        /// </summary>
        /// <returns></returns>
        public string GetGradeWithLevel(int level)
        {
            // Levels 1 to 8 map to A+, A, B+, B, B-, C, C-, D. Any other level keeps the A+
            // default.
            string grade = "A+";
            switch (level)
            {
                case 1:
                    grade = "A+";
                    break;
                case 2:
                    grade = "A";
                    break;
                case 3:
                    grade = "B+";
                    break;
                case 4:
                    grade = "B";
                    break;
                case 5:
                    grade = "B-";
                    break;
                case 6:
                    grade = "C";
                    break;
                case 7:
                    grade = "C-";
                    break;
                case 8:
                    grade = "D";
                    break;
            }
            return grade;
        }

        /// <summary>
        /// Leaderboard setup keyed by overall semester 1 to 18, built in InitGradeNPC.
        /// </summary>
        private Dictionary<int, GameTopDance> m_TopDanceDatas;

        public int CurContestScore = 0;

        public GameTopDance GetGradeData()
        {
            // Returns null for a semester with no entry, so callers must handle null outside 1–18.
            if (!m_TopDanceDatas.ContainsKey(recordStateModel.CurSemester))
                return null;
            return m_TopDanceDatas[recordStateModel.CurSemester];
        }

        /// <summary>
        /// Inits the grade NP.
        /// </summary>
        private void InitGradeNPC()
        {
            // Each semester entry lists eight names in order, with the literal "Player" marking
            // the player's slot, plus a top and a bottom grade value. The eighteen entries match
            // m_MaxCourse.
            m_TopDanceDatas = new Dictionary<int, GameTopDance>();
            GameTopDance topDance = new GameTopDance();
            // Semester 1: "Player" sits seventh of eight in the name list.
            topDance.m_Names = new List<string>() { "Victoria", "Sam", "Ashly", "John", "Brittany", "Laynie", "Player", "Vera" };
            topDance.m_TopGrade = 2;
            topDance.m_BottomGrade = 8;
            m_TopDanceDatas.Add(1, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Sam", "John", "Brittany", "Player", "Ashly", "Laynie", "Vera" };
            topDance.m_TopGrade = 2;
            topDance.m_BottomGrade = 8;
            m_TopDanceDatas.Add(2, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Sam", "Victoria", "Ashly", "John", "Brittany", "Player", "Mellisa", "Laynie" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 8;
            m_TopDanceDatas.Add(3, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Sam", "Ashly", "John", "Mellisa", "Brittany", "Player", "Vera" };
            topDance.m_TopGrade = 2;
            topDance.m_BottomGrade = 7;
            m_TopDanceDatas.Add(4, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Sam", "Ashly", "John", "Mellisa", "Player", "Brittany", "Laynie" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 7;
            m_TopDanceDatas.Add(5, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Ashly", "Sam", "Mellisa", "Player", "Parker", "Brittany", "Laynie" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 7;
            m_TopDanceDatas.Add(6, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Sam", "Mellisa", "Parker", "Player", "Ashly", "Laynie", "Brittany" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 8;
            m_TopDanceDatas.Add(7, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Sam", "Mellisa", "Player", "Parker", "Ashly", "Laynie", "Brittany" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 7;
            m_TopDanceDatas.Add(8, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Mellisa", "Sam", "Parker", "Brittany", "Ashly", "Player", "Vera" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 7;
            m_TopDanceDatas.Add(9, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Victoria", "Player", "Mellisa", "Brittany", "Parker", "Vera", "Ashly", "Laynie" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 6;
            m_TopDanceDatas.Add(10, topDance);


            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Sam", "Player", "Laynie", "Brittany", "Ashly", "Mellisa", "John", "Vera" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 6;
            m_TopDanceDatas.Add(11, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Sam", "Player", "Laynie", "Brittany", "Mellisa", "Ashly", "Vera", "John" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 6;
            m_TopDanceDatas.Add(12, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Parker", "Sam", "Player", "Mellisa", "Brittany", "John", "Ashly", "Vera" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 7;
            m_TopDanceDatas.Add(13, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Parker", "Brittany", "Sam", "Player", "John", "Mellisa", "Vera", "Ella" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 6;
            m_TopDanceDatas.Add(14, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Brittany", "Sam", "Parker", "Player", "John", "Ella", "Laynie", "Mellisa" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 5;
            m_TopDanceDatas.Add(15, topDance);

            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Sam", "Brittany", "Player", "Parker", "Ella", "Laynie", "Mellisa", "John" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 6;
            m_TopDanceDatas.Add(16, topDance);


            topDance = new GameTopDance();
            topDance.m_Names = new List<string> { "Sam", "Mellisa", "Player", "Victoria", "John", "Ashly", "Vera", "Ella" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 5;
            m_TopDanceDatas.Add(17, topDance);

            topDance = new GameTopDance();
            // Semester 18, the last: "Player" heads the list.
            topDance.m_Names = new List<string> { "Player", "Parker", "Sam", "Ashly", "John", "Ella", "Vera", "Laynie" };
            topDance.m_TopGrade = 1;
            topDance.m_BottomGrade = 5;
            m_TopDanceDatas.Add(18, topDance);
        }


        /// <summary>
        /// Gets the year semester string.
        /// </summary>
        /// <returns>The year semester string.</returns>
        /// <param name="pSemester">P semester.</param>
        public string GetYearSemesterString(int pSemester)
        {
            // Repeats the year and in-year semester arithmetic of GetYear and GetSemester. For
            // semester 10 that gives year 3, semester 2. Outside 1–18 both numbers are 0.
            int year = 0;
            int semester = 0;
            string rel = string.Empty;
            if (pSemester >= 1 && pSemester <= 3)
            {
                year = 1;
            }

            if (pSemester >= 4 && pSemester <= 8)
            {
                year = 2;
            }

            if (pSemester >= 9 && pSemester <= 13)
            {
                year = 3;
            }

            if (pSemester >= 14 && pSemester <= 18)
            {
                year = 4;
            }
            switch (year)
            {
                case 1:
                    semester = pSemester;
                    break;
                case 2:
                    semester = pSemester - 3;
                    break;
                case 3:
                    semester = pSemester - 8;
                    break;
                case 4:
                    semester = pSemester - 13;
                    break;
            }
            rel = string.Format("Year {0} Semester {1}", year.ToString(), semester.ToString());
            // The returned text comes from the localized template, with XXX replaced by the year
            // and YYY by the semester.
            string ret = GameLocalization.Get("txt_replace_year_semester");
            rel = ret.Replace("XXX", year.ToString());
            rel = rel.Replace("YYY", semester.ToString());
            return rel;
        }

        private GameGLDData gameGLDData;
        /// <summary>
        /// Fetches GameGLDData from TallenorRoot on first access and caches it. The scoring methods
        /// below call TallenorRoot.GetInstance themselves instead.
        /// </summary>
        private GameGLDData GLDData
        {
            get
            {
                if (gameGLDData == null)
                {
                    gameGLDData = TallenorRoot.GetInstance<GameGLDData>();
                }
                return gameGLDData;
            }
        }
        
        /// <summary>
        /// Set by AddUsedItems according to the current scene and cleared by ClearShowScores.
        /// GetShowStyleScore adds a bonus for each one that is true.
        /// </summary>
        public bool duHasChanged;
        public bool muHasChanged;
        public bool hairHasChanged;

        /// <summary>
        /// A property getter with side effects: it rolls a random base and replaces the stored
        /// used-item history. Reading it twice can give different totals, including a different
        /// new-item bonus on the second read.
        /// </summary>
        public int GetShowStyleScore {
            get {
                // When a debug popup instance exists with a positive final score, a random 0–99 is
                // returned and scoring and the history update are skipped.
                if (DanceDebugPopup.Instance != null && DanceDebugPopup.Instance.GetFinalScore > 0) {
                    return UnityEngine.Random.Range(0, 100);
                }
                GameGLDData gldData = TallenorRoot.GetInstance<GameGLDData>();

                int pReturnValue = 0;

                // Adds 1 to the maximum because the integer Random.Range excludes its upper bound,
                // so styleRandomMax itself can be rolled.
                pReturnValue += UnityEngine.Random.Range(0, gldData.scoresData.styleRandomMax + 1);

                if (duHasChanged) {
                    pReturnValue += gldData.scoresData.styleDUChangeScore;
                }
                if (muHasChanged) {
                    pReturnValue += gldData.scoresData.styleMUChangeScore;
                }
                if (hairHasChanged) {
                    pReturnValue += gldData.scoresData.styleHairChangeScore;
                }
                // Two or more RV items earn both the one-item and the more-items bonus, and a
                // single RV item earns only the first. If every bonus in scoresData were 15, a
                // roll of 8 with a dress-up change, two RV items and a new item would give
                // 8+15+15+15+15 = 68.
                if (rvUsedItems.Count > 1) {
                    pReturnValue += gldData.scoresData.styleUseOneRvScore;
                    pReturnValue += gldData.scoresData.styleUseMoreRvScore;
                } else if (rvUsedItems.Count > 0) {
                    pReturnValue += gldData.scoresData.styleUseOneRvScore;
                }
                if (iapUsedItems.Count > 0) {
                    pReturnValue += gldData.scoresData.styleUseIAPScore;
                }
                bool hasNewItem = false;
                var newUsedItems = new List<string>();
                // One new item is enough for the bonus. The loop builds the current item list
                // alongside the check.
                foreach(string itemId in usedItemsDic.Values) {
                    if (!recordStateModel.recordUsedItemsList.Contains(itemId)) {
                        hasNewItem = true;
                    }
                    newUsedItems.Add(itemId);
                }
                // The history becomes exactly the current picks, not a merge. An item used in the
                // show before last but not in the previous show counts as new again.
                recordStateModel.recordUsedItemsList = newUsedItems;
                if (hasNewItem) {
                    pReturnValue += gldData.scoresData.styleUseNewItem;
                }
                // Clamped to 0–100.
                return Mathf.Clamp(pReturnValue,0,100);
            }
        }

        /// <summary>
        /// Combines the style's dance level and the fitness level through scoresData, weighted two
        /// to one toward the dance. Challenge and None use level 1 for the dance part.
        /// </summary>
        public int GetShowSkillScore(DanceType pDanceType) {
            if (DanceDebugPopup.Instance != null && DanceDebugPopup.Instance.GetFinalScore > 0) {
                return UnityEngine.Random.Range(0, 100);
            }
            GameGLDData gldData = TallenorRoot.GetInstance<GameGLDData>();
            int pBalletLevel = 1;
            switch (pDanceType) {
                case DanceType.Ballet:
                    pBalletLevel = recordStateModel.danceBalletLevel;
                    break;
                case DanceType.Hiphop:
                    pBalletLevel = recordStateModel.danceHiphopLevel;
                    break;
                case DanceType.Jazz:
                    pBalletLevel = recordStateModel.danceJazzLevel;
                    break;
                case DanceType.Latin:
                    pBalletLevel = recordStateModel.danceLatinLevel;
                    break;
            }

            var pTempDanceCount = gldData.scoresData.GetSkillLevelScore(pBalletLevel).skillScore;
            var pTempFiness = gldData.scoresData.GetSkillLevelScore(recordStateModel.fitnessLevel).skillScore;

            // Integer division truncates: a dance score of 61 with fitness 30 gives (122 + 30) / 3
            // = 50.
            var pTempTotalScore = (2 * pTempDanceCount + pTempFiness) / 3;

            return Mathf.Clamp(pTempTotalScore,0,100);
        }

        /// <summary>
        /// Performance score from four parts: the share of free moves (up to 60), distinct selected
        /// moves (8 each), moves never recorded before (6 each), and a random 0–9. It assumes the
        /// style has a move table, since the share divides by its size.
        /// </summary>
        public int GetShowPerformanceScore(DanceType pDanceType) {
            if (DanceDebugPopup.Instance != null && DanceDebugPopup.Instance.GetFinalScore > 0) {
                return UnityEngine.Random.Range(0, 100);
            }
            GameGLDData gldData = TallenorRoot.GetInstance<GameGLDData>();

            int pReturnValue = 0;
            List<GameSkillsData> tempSkillItemList = GetSkillItemList(pDanceType);
            

            int pTempFreeCounts = 0;
            // Owning the style's pack counts every move as free. Otherwise a move counts when
            // GetClassStatus for its lockCourse is at least zero.
            if (IsPurchased(GetStoreIdByDance(pDanceType))) {
                pTempFreeCounts = tempSkillItemList.Count;
            } else {
                tempSkillItemList.ForEach(skillItem => {
                    if (recordStateModel.GetClassStatus(pDanceType, skillItem.lockCourse) >= 0) {
                        pTempFreeCounts++;
                    }
                });
            }


            // Float division, so for example 5 free moves of Hiphop's 14 give 5 / 14 × 60 ≈ 21.4.
            var pTempClassScore = (float)pTempFreeCounts / tempSkillItemList.Count * 60f;

            var pTempNotRepeatedSkills = new List<int>();
            // 找出当前totalSelectMoves中不重复的元素
            var pTempRecordSkill = recordStateModel.GetRecordMovesByDance(pDanceType);
            var pTempNewRecordSkill = new List<int>();
            // SelectSkills is null until a move is selected or ClearSelectSkill runs; then both
            // counts stay zero.
            if (SelectSkills != null) {
                SelectSkills.ForEach(skill => {
                    if (!pTempNotRepeatedSkills.Contains(skill.m_Index)) {
                        pTempNotRepeatedSkills.Add(skill.m_Index);
                    }
                    // A move counts as new when it is absent from the stored record and not
                    // already counted in this call, so a move selected twice is counted once.
                    if (!pTempRecordSkill.Contains(skill.m_Index) && !pTempNewRecordSkill.Contains(skill.m_Index)) {
                        pTempNewRecordSkill.Add(skill.m_Index);
                    }
                });
            }

            var pTempNotRepeatedMovesScore = pTempNotRepeatedSkills.Count * 8;

            //找出新动作
            var pTempNewSkillScore = pTempNewRecordSkill.Count * 6;
            // Only the newly seen moves are passed on, so the record is updated as a side effect
            // of scoring.
            recordStateModel.SetRecordMovesByDance(pDanceType, pTempNewRecordSkill);

            // Continuing the Hiphop example, 21.4 plus three distinct moves (24), two new ones
            // (12) and a roll of 4 gives 61.4, truncated to 61, then clamped to 0–100.
            pReturnValue = (int)(pTempClassScore + pTempNotRepeatedMovesScore + pTempNewSkillScore + UnityEngine.Random.Range(0, 10));

            return Mathf.Clamp(pReturnValue,0,100);

        }

        /// <summary>
        /// Item ids from RV-locked items used in this show, without duplicates. Its count sets the
        /// RV bonus in GetShowStyleScore.
        /// </summary>
        public List<string> rvUsedItems = new List<string>();
        /// <summary>
        /// 缓存IAP使用的道具ID
        /// </summary>
        public List<string> iapUsedItems = new List<string>();
        /// <summary>
        /// Last item id per category, for example one per clothing slot. Its values decide the
        /// new-item bonus.
        /// </summary>
        public Dictionary<string,string> usedItemsDic = new Dictionary<string, string>();
        /// <summary>
        /// Resets everything GetShowStyleScore reads except the persisted history. It replaces the
        /// collections with new ones rather than clearing them.
        /// </summary>
        public void ClearShowScores() {
            duHasChanged = false;
            muHasChanged = false;
            hairHasChanged = false;
            rvUsedItems = new List<string>();
            iapUsedItems = new List<string>();
            usedItemsDic = new Dictionary<string, string>();
        }

        /// <summary>
        /// Records an item pick. The current scene sets the matching change flag, and the lock type
        /// decides whether the id joins the RV or IAP list. The category slot keeps only the latest
        /// id.
        /// </summary>
        public void AddUsedItems(string pCate,string pId, TallenorLockType pLock = TallenorLockType.Non) {
            switch (CurSceneID) {
                case TallenorSceneID.DressupBallet:
                case TallenorSceneID.DressupJazz:
                case TallenorSceneID.DressupHiphop:
                case TallenorSceneID.DressupLatin:
                    duHasChanged = true;
                    break;
                case TallenorSceneID.Makeup:
                    muHasChanged = true;
                    break;
                case TallenorSceneID.Hairsalon:
                    hairHasChanged = true;
                    break; 
            }

            // Contains prevents duplicates, so picking the same RV item twice still counts once
            // toward the RV bonus.
            if (pLock == TallenorLockType.RV) {
                if (!rvUsedItems.Contains(pId)) {
                    rvUsedItems.Add(pId);
                }
            } else if (pLock == TallenorLockType.IAP) {
                if (!iapUsedItems.Contains(pId)) {
                    iapUsedItems.Add(pId);
                }
            }
            // Remove followed by Add behaves like an overwrite: AddUsedItems("top", "a") then
            // AddUsedItems("top", "b") leaves only "b" for "top".
            if (usedItemsDic.ContainsKey(pCate)) {
                usedItemsDic.Remove(pCate);
            }
            usedItemsDic.Add(pCate, pId);
        }
        

        /// <summary>
        /// The player and any character not listed keep the current role's name. Reading
        /// curRoleInfos can create and save that role's entry. The listed NPCs get localized names.
        /// </summary>
        public string GetPlayerName(CharacterID ID) {
            string name = curRoleInfos.name;
            switch (ID) {
                case CharacterID.Brittany:
                    name = GameLocalization.Get("txt_DialogueName_Brittany");
                    break;
                case CharacterID.Madame_Truffaut:
                    name = GameLocalization.Get("txt_DialogueName_Madame");
                    break;
                case CharacterID.MS_Wilcot:
                    name = GameLocalization.Get("txt_DialogueName_MS_Wilcot");
                    break;
                case CharacterID.Victoria:
                    name = GameLocalization.Get("txt_DialogueName_Victoria");
                    break;
                case CharacterID.Sam:
                    name = GameLocalization.Get("txt_DialogueName_Sam");
                    break;
                case CharacterID.Parker:
                    name = GameLocalization.Get("txt_DialogueName_Parker");
                    break;
            }

            return name;
        }

        /// <summary>
        /// Destroys each cached character object and nulls its field, so the next getRoleEntity
        /// call loads a fresh one. Unity's Destroy takes effect at the end of the frame, but the
        /// nulled fields stop any reuse at once.
        /// </summary>
        public void ClearAllCharacterControl() {
            if (PlayerCopyControl != null) {
                UnityEngine.Object.Destroy(PlayerCopyControl.gameObject);
                PlayerCopyControl = null;
            }
            if (VictoriaControl != null) {
                UnityEngine.Object.Destroy(VictoriaControl.gameObject);
                VictoriaControl = null;
            }
            if (BrittanyControl != null) {
                UnityEngine.Object.Destroy(BrittanyControl.gameObject);
                BrittanyControl = null;
            }
            if (MadameControl != null) {
                UnityEngine.Object.Destroy(MadameControl.gameObject);
                MadameControl = null;
            }
            if (WilcotControl != null) {
                UnityEngine.Object.Destroy(WilcotControl.gameObject);
                WilcotControl = null;
            }
            if (SamControl != null) {
                UnityEngine.Object.Destroy(SamControl.gameObject);
                SamControl = null;
            }
            if (ParkerControl != null) {
                UnityEngine.Object.Destroy(ParkerControl.gameObject);
                ParkerControl = null;
            }
        }

        /// <summary>
        /// Per-character cache filled lazily by getRoleEntity and emptied by
        /// ClearAllCharacterControl.
        /// </summary>
        public GameCharacterControl PlayerCopyControl;
        public GameCharacterControl VictoriaControl;
        public GameCharacterControl BrittanyControl;
        public GameCharacterControl MadameControl;
        public GameCharacterControl WilcotControl;
        public GameCharacterControl SamControl;
        public GameCharacterControl ParkerControl;
        /// <summary>
        /// Returns a cached character control, creating it on first request. Which prefab is used
        /// depends on the scene, semester or dance type at creation time only. A cached object is
        /// reused across those changes until ClearAllCharacterControl runs. Unlisted ids return
        /// null.
        /// </summary>
        public GameCharacterControl getRoleEntity(CharacterID characterID,bool copyPlayer = true) {
            GameCharacterControl gcrole = null;
            TallenorRoleControl roleControl = TallenorRoot.GetInstance<TallenorRoleControl>();
            switch (characterID) {
                case CharacterID.Player:
                    GameObject player = roleControl.CurRole.gameObject;
                    // With copyPlayer the current role object is cloned once and activated. Later
                    // changes to the live role do not reach the clone until the cache is cleared.
                    if (copyPlayer) {
                        if(PlayerCopyControl == null) {
                            string pRoleID = GetRoleConfigID(GetRoleId());
                            player = GameObject.Instantiate(roleControl.CurRole.gameObject);
                            player.SetActive(true);
                            PlayerCopyControl = player.GetComponent<GameCharacterControl>();
                            if (PlayerCopyControl == null) {
                                PlayerCopyControl = player.AddComponent<GameCharacterControl>();
                            }
                        }
                        gcrole = PlayerCopyControl;
                    } else {
                        // Without copyPlayer the live role is used, and a GameCharacterControl is
                        // added if it has none.
                        gcrole = player.GetComponent<GameCharacterControl>();
                        if (gcrole == null) {
                            gcrole = player.AddComponent<GameCharacterControl>();
                        }
                    }
                    break;
                case CharacterID.Victoria:
                    if (VictoriaControl == null) {
                        VictoriaControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Victoria", (Transform)null, TallenorLoad.TransStayOption.Non);
                    }
                    gcrole = VictoriaControl;
                    break;
                case CharacterID.Brittany:
                    if (BrittanyControl == null) {
                        // Club gets its own variant and semester 13 the ballet variant; every
                        // other case gets the default.
                        if (CurSceneID == TallenorSceneID.Club) {
                            BrittanyControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Brittany_Club", (Transform)null, TallenorLoad.TransStayOption.Non);
                        } else if (recordStateModel.CurSemester == 13) {
                            BrittanyControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Brittany_Ballet", (Transform)null, TallenorLoad.TransStayOption.Non);
                        } else {
                            BrittanyControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Brittany", (Transform)null, TallenorLoad.TransStayOption.Non);
                        }
                    }
                    gcrole = BrittanyControl;
                    break;
                case CharacterID.Madame_Truffaut:
                    if (MadameControl == null) {
                        MadameControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Madame", (Transform)null, TallenorLoad.TransStayOption.Non);
                    }
                    gcrole = MadameControl;
                    break;
                case CharacterID.MS_Wilcot:
                    if (WilcotControl == null) {
                        // The teacher's style comes from the recorded task in Show, from
                        // curContestDanceType in Contest, and from the scene's style in dress-up
                        // and studio scenes. Challenge maps to the hip-hop teacher, and any other
                        // case to the ballet teacher.
                        if (CurSceneID == TallenorSceneID.Show) {
                            GameTaskStateModel taskModel = TallenorRoot.GetInstance<GameTaskStateModel>();
                            if (taskModel.recordDanceType == DanceType.Ballet) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Ballet", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else if (taskModel.recordDanceType == DanceType.Hiphop) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Hiphop", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else if (taskModel.recordDanceType == DanceType.Jazz) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Jazz", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else if (taskModel.recordDanceType == DanceType.Latin) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Latin", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Ballet", (Transform)null, TallenorLoad.TransStayOption.Non);
                            }
                        } else if (CurSceneID == TallenorSceneID.Contest) {
                            if (curContestDanceType == DanceType.Ballet) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Ballet", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else if (curContestDanceType == DanceType.Hiphop) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Hiphop", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else if (curContestDanceType == DanceType.Jazz) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Jazz", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else if (curContestDanceType == DanceType.Latin) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Latin", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else if (curContestDanceType == DanceType.Challenge) {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Hiphop", (Transform)null, TallenorLoad.TransStayOption.Non);
                            } else {
                                WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Ballet", (Transform)null, TallenorLoad.TransStayOption.Non);
                            }
                        } else if (CurSceneID == TallenorSceneID.DressupBallet || CurSceneID == TallenorSceneID.DanceStudioBallet) {
                            WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Ballet", (Transform)null, TallenorLoad.TransStayOption.Non);
                        } else if (CurSceneID == TallenorSceneID.DressupHiphop || CurSceneID == TallenorSceneID.DanceStudioHiphop) {
                            WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Hiphop", (Transform)null, TallenorLoad.TransStayOption.Non);
                        } else if (CurSceneID == TallenorSceneID.DressupJazz || CurSceneID == TallenorSceneID.DanceStudioJazz) {
                            WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Jazz", (Transform)null, TallenorLoad.TransStayOption.Non);
                        } else if (CurSceneID == TallenorSceneID.DressupLatin || CurSceneID == TallenorSceneID.DanceStudioLatin) {
                            WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Latin", (Transform)null, TallenorLoad.TransStayOption.Non);
                        } else {
                            WilcotControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Teacher_Ballet", (Transform)null, TallenorLoad.TransStayOption.Non);
                        }
                    }
                    gcrole = WilcotControl;
                    break;
                case CharacterID.Sam:
                    // Club gets its own variant; elsewhere the default prefab is loaded.
                    if (SamControl == null) {
                        if (CurSceneID == TallenorSceneID.Club) {
                            SamControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Sam_Club", (Transform)null, TallenorLoad.TransStayOption.Non);
                        } else if(SamControl == null) {
                            SamControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Sam", (Transform)null, TallenorLoad.TransStayOption.Non);
                        }
                    }
                    gcrole = SamControl;
                    break;
                case CharacterID.Parker:
                    if (ParkerControl == null) {
                        ParkerControl = TallenorLoad.Instantiate<GameCharacterControl>("Character/Parker", (Transform)null, TallenorLoad.TransStayOption.Non);
                    }
                    gcrole = ParkerControl;
                    break;
            }
            return gcrole;
        }

        public string getStarIconName {
            get {
                // Every dress-up scene shares one icon. Any scene not listed, Map included, gets
                // star_xp.
                switch (CurSceneID) {
                    case TallenorSceneID.DressupBallet:
                    case TallenorSceneID.DressupJazz:
                    case TallenorSceneID.DressupHiphop:
                    case TallenorSceneID.DressupLatin:
                        return "star_dress_up";
                    case TallenorSceneID.Makeup:
                        return "star_make_up";
                    case TallenorSceneID.Hairsalon:
                        return "star_hair";
                    case TallenorSceneID.Clinic:
                        return "star_hospital";
                    case TallenorSceneID.Spa:
                        return "star_spa";
                    default:
                        return "star_xp";
                }
            }
        }
        /// <summary>
        /// Instantiating the loaded controller gives this Animator its own copy. Edits such as
        /// those made by RemoveUnuseAnimClips then change only this copy and not the shared
        /// Resources asset.
        /// </summary>
        public void AddOverrideAnimController(Animator pAnimtor,string pPath)
        {
			AnimatorOverrideController defalutControl = Resources.Load<AnimatorOverrideController>(pPath);  
			pAnimtor.runtimeAnimatorController = (AnimatorOverrideController)UnityEngine.Object.Instantiate(defalutControl);  
        }

        /// <summary>
        /// Clears the override clip of each slot whose original clip is marked with pKeyWord and
        /// whose move is not among pStayClips. UnloadUnusedAssets can then release the unused
        /// animations. It expects the Animator to hold an AnimatorOverrideController, such as one
        /// set by AddOverrideAnimController.
        /// </summary>
        public void RemoveUnuseAnimClips(Animator pAnimtor, List<GameSkillsData> pStayClips,string pKeyWord = "rm_") {
            var pStayAnims = new List<string>();
            for (int i = 0; i < pStayClips.Count; i++) {
                // Move names here are built from m_Index + 1 with three digits: m_Index 4 gives
                // dance_005, unlike the two-digit m_AnimName values in the move tables.
                var pTempStr = string.Format("dance_{0:D3}", pStayClips[i].m_Index + 1);
                pStayAnims.Add(pTempStr);
            }

            AnimatorOverrideController pTempOverrideController = (AnimatorOverrideController)pAnimtor.runtimeAnimatorController;
            AnimationClipPair[] animClipPair = pTempOverrideController.clips;
            for (int i = 0; i < animClipPair.Length; i++) {
                var pTempClipName = animClipPair[i].originalClip.name;
                if (pTempClipName.Contains(pKeyWord) ){
                    // Strips the first pKeyWord.Length characters, which yields the move name only
                    // when the keyword is a prefix: rm_dance_005 gives dance_005. A name with the
                    // keyword in the middle yields no match and is cleared.
                    var pTempPeiyaoStr = pTempClipName.Substring(pKeyWord.Length, Mathf.Clamp(pTempClipName.Length - pKeyWord.Length,0,pTempClipName.Length));
                    if (!pStayAnims.Contains(pTempPeiyaoStr)) {
                        animClipPair[i].overrideClip = null;
                    }
                }
                
            }
            // The cleared pairs take effect on the controller only once the array is assigned back
            // to clips.
            pTempOverrideController.clips = animClipPair;

            // Lets Unity release clips that nothing references any longer;
            // Resources.UnloadUnusedAssets runs asynchronously.
            Resources.UnloadUnusedAssets();
        }

        public void SetEnterSceneCounts(TallenorSceneID sceneID)
        {
            // The key is built from the enum member name, such as enterSpa. Renaming a
            // TallenorSceneID member therefore starts a new counter and leaves the old count under
            // the old key.
            var key = string.Format("enter{0}",sceneID.ToString());

            var value = recordStateModel.GetInt(key);

            recordStateModel.SetData(key, ++value);
        }

        public int GetEnterSceneCounts(TallenorSceneID sceneID)
        {
            // Reads the same key that SetEnterSceneCounts increments.
            var key = string.Format("enter{0}", sceneID.ToString());

            var value = recordStateModel.GetInt(key);

            return value;
        }

        /// <summary>
        /// Shows the rate-us popup at most once per instance. It is skipped if already shown, if
        /// the service's NeverShow is set, or if rateusEnabled is off; Init turns that flag on
        /// after a version change. Returns whether the popup was shown.
        /// </summary>
        public bool ShowRateusPopup() {
            IRateUsService rateUsService = TallenorRoot.GetInstance<IRateUsService>();
            // A direct cast, so a binding of IRateUsService to any class other than RateUsService
            // throws InvalidCastException here.
            var ssp = (RateUsService)rateUsService;

            if (rateusShowed || ssp.NeverShow || !recordStateModel.rateusEnabled) {
                return false;
            }

            // Set before the popup opens, so a second call in this session returns false whatever
            // the player chooses.
            rateusShowed = true;
            
            TallenorMainController.ShowPopup("Panel_RateUSPop");
            return true;
        }

        /// <summary>
        /// RemoveNumberDress uses this field while AddNumberDress writes the same text as literals,
        /// so the two must stay in agreement.
        /// </summary>
        private string NumDress = "number";

        public void AddNumberDress(TallenorRoleEntity role) {
			role.Dress.AddDressObject("number", "number");
        }
		public void RemoveNumberDress(TallenorRoleEntity role) {
			role.Dress.RemoveDressObject(NumDress, true);
        }
        #region Skill
        /// <summary>
        /// Builds the per-style move tables: 20 ballet, 14 hip-hop, 12 jazz, 12 latin and 6
        /// challenge moves. m_Index runs from 0 within each style, and m_AnimName is dance_ plus
        /// m_Index + 1 in two digits. Dictionary.Add means this runs once per instance.
        /// GetSkillItemList returns these lists themselves.
        /// </summary>
        private void InitSkillData() {
            skillItemListDic = new Dictionary<DanceType, List<GameSkillsData>>();
            List<GameSkillsData> pItems = new List<GameSkillsData>();
            GameSkillsData pTempSkillData = null;

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 0;
            // In the ballet table only moves 0 and 2 have an orderIndex different from m_Index;
            // they swap to 2 and 0. Every other move uses its own index.
            pTempSkillData.orderIndex = 2;
            pTempSkillData.m_IconPath = "MoveIcons/ballet01";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_01";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 1;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet02";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.6f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_02";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 2;
            // The other half of the swap with move 0.
            pTempSkillData.orderIndex = 0;
            pTempSkillData.m_IconPath = "MoveIcons/ballet03";
            pTempSkillData.lockCourse = 0;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.cheerTime = 4.67f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_03";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 3;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet04";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_04";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 4;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet05";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 10.17f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_05";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 5;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet06";
            pTempSkillData.m_AniTime = 8.833f;
            // RV marks a move behind a rewarded video. The move is still counted by lockCourse in
            // GetShowPerformanceScore, which does not read m_LockType.
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 7.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_06";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 6;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet07";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            // lockCourse groups the moves into course tiers, passed to
            // recordStateModel.GetClassStatus when counting free moves. Ballet uses tiers 0 to 4.
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.9f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_07";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 7;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet08";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 8.47f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_08";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 8;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet09";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_09";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 9;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet10";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 2.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_10";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 10;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet11";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = false;
            pTempSkillData.m_AnimName = "dance_11";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 11;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet12";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 3f;
            pTempSkillData.needLookAt = false;
            pTempSkillData.m_AnimName = "dance_12";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 12;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet13";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 4.93f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_13";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 13;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet14";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 2.63f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_14";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 14;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet15";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 7.4f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_15";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 15;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet16";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 10.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_16";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 16;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet17";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 10.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_17";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 17;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet18";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 4;
            pTempSkillData.cheerTime = 10.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_18";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 18;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet19";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 4;
            pTempSkillData.cheerTime = 10.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_19";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 19;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/ballet20";
            pTempSkillData.m_AniTime = 8.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 4;
            pTempSkillData.cheerTime = 10.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_20";
            pItems.Add(pTempSkillData);

            skillItemListDic.Add(DanceType.Ballet, pItems);
            #region Hiphop
            // Hip-hop table: 14 moves in tiers 0 to 3, with orderIndex always equal to m_Index.
            pItems = new List<GameSkillsData>();

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 0;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop01";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_01";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 1;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop02";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.6f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_02";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 2;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop03";
            pTempSkillData.lockCourse = 0;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.cheerTime = 4.67f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_03";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 3;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop04";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_04";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 4;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop05";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 10.17f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_05";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 5;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop06";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_06";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 6;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop07";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.9f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_07";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 7;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop08";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 8.47f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_08";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 8;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop09";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 7.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_09";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 9;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop10";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 2.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_10";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 10;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop11";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = false;
            pTempSkillData.m_AnimName = "dance_11";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 11;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop12";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 3f;
            pTempSkillData.needLookAt = false;
            pTempSkillData.m_AnimName = "dance_12";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 12;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop13";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 4.93f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_13";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 13;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/hiphop14";
            pTempSkillData.m_AniTime = 9f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 2.63f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_14";
            pItems.Add(pTempSkillData);

            skillItemListDic.Add(DanceType.Hiphop, pItems);
            #endregion
            #region Jazz
            // Jazz table: 12 moves in tiers 0 to 3, each with its own m_AniTime value.
            pItems = new List<GameSkillsData>();

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 0;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz01";
            pTempSkillData.m_AniTime = 11f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_01";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 1;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz02";
            pTempSkillData.m_AniTime = 11.2f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.6f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_02";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 2;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz03";
            pTempSkillData.lockCourse = 0;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.m_AniTime = 11.5f;
            pTempSkillData.cheerTime = 4.67f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_03";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 3;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz04";
            pTempSkillData.m_AniTime = 11f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_04";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 4;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz05";
            pTempSkillData.m_AniTime = 12f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 10.17f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_05";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 5;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz06";
            pTempSkillData.m_AniTime = 11.067f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_06";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 6;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz07";
            pTempSkillData.m_AniTime = 11.967f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.9f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_07";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 7;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz08";
            pTempSkillData.m_AniTime = 11.8f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 8.47f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_08";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 8;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz09";
            pTempSkillData.m_AniTime = 11.467f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 7.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_09";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 9;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz10";
            pTempSkillData.m_AniTime = 12f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 2.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_10";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 10;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz11";
            pTempSkillData.m_AniTime = 12f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 2.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_11";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 11;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/jazz12";
            pTempSkillData.m_AniTime = 10.333f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 2.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_12";
            pItems.Add(pTempSkillData);

            skillItemListDic.Add(DanceType.Jazz, pItems);
            
            #endregion
            #region Latin
            // Latin table: 12 moves in tiers 0 to 3.
            pItems = new List<GameSkillsData>();

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 0;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin01";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_01";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 1;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin02";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.6f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_02";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 2;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin03";
            pTempSkillData.lockCourse = 0;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.cheerTime = 4.67f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_03";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 3;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin04";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_04";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 4;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin05";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 10.17f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_05";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 5;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin06";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_06";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 6;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin07";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.9f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_07";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 7;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin08";
            pTempSkillData.m_AniTime = 12.167f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 8.47f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_08";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 8;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin09";
            pTempSkillData.m_AniTime = 10.333f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 7.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_09";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 9;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin10";
            pTempSkillData.m_AniTime = 9.367f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 2;
            pTempSkillData.cheerTime = 2.5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_10";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 10;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin11";
            pTempSkillData.m_AniTime = 9.267f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = false;
            pTempSkillData.m_AnimName = "dance_11";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 11;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/latin12";
            pTempSkillData.m_AniTime = 11.833f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 3;
            pTempSkillData.cheerTime = 3f;
            pTempSkillData.needLookAt = false;
            pTempSkillData.m_AnimName = "dance_12";
            pItems.Add(pTempSkillData);

            skillItemListDic.Add(DanceType.Latin, pItems);

            // Challenge table: 6 moves; move 5 is the only one in tier 1.
            pItems = new List<GameSkillsData>();

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 0;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/challenge01";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_01";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 1;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/challenge02";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5.6f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_02";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 2;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/challenge03";
            pTempSkillData.lockCourse = 0;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.cheerTime = 4.67f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_03";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 3;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/challenge04";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.Non;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 5f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_04";
            pItems.Add(pTempSkillData);

            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 4;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/challenge05";
            pTempSkillData.m_AniTime = 8f;
            // The only IAP-locked move in any table.
            pTempSkillData.m_LockType = TallenorLockType.IAP;
            pTempSkillData.lockCourse = 0;
            pTempSkillData.cheerTime = 10.17f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_05";
            pItems.Add(pTempSkillData);


            pTempSkillData = new GameSkillsData();
            pTempSkillData.m_Index = 5;
            pTempSkillData.orderIndex = pTempSkillData.m_Index;
            pTempSkillData.m_IconPath = "MoveIcons/challenge06";
            pTempSkillData.m_AniTime = 8f;
            pTempSkillData.m_LockType = TallenorLockType.RV;
            pTempSkillData.lockCourse = 1;
            pTempSkillData.cheerTime = 7.83f;
            pTempSkillData.needLookAt = true;
            pTempSkillData.m_AnimName = "dance_06";
            pItems.Add(pTempSkillData);
            skillItemListDic.Add(DanceType.Challenge, pItems);
            #endregion
        }

        /// <summary>
        /// Always the ballet table, whatever the contest style.
        /// </summary>
        public List<GameSkillsData> ContestSkillItemList {
            get {
                return GetSkillItemList(DanceType.Ballet);
            }
        }

        /// <summary>
        /// Returns the shared table itself, so a caller that edits it changes it for every later
        /// reader. A style without a table, such as None, gets a new empty list.
        /// </summary>
        public List<GameSkillsData> GetSkillItemList(DanceType pType) {
            if (skillItemListDic.ContainsKey(pType)) {
                return skillItemListDic[pType];
            } else {
                return new List<GameSkillsData>();
            }
        }

        private Dictionary<DanceType, List<GameSkillsData>> skillItemListDic;
        /// <summary>
        /// Null until AddSelectSkill or ClearSelectSkill first runs. GetShowPerformanceScore checks
        /// for null before reading it.
        /// </summary>
        public List<GameSkillsData> SelectSkills{
            get{
                return m_SelectSkills;
            }
        }
        /// <summary>
        /// Creates the list on first use. Duplicates are kept, and the scoring counts a repeated
        /// move once.
        /// </summary>
        public void AddSelectSkill(GameSkillsData skillData) {
            if (m_SelectSkills == null) {
                m_SelectSkills = new List<GameSkillsData>();
            }
            m_SelectSkills.Add(skillData);
        }
        /// <summary>
        /// Replaces the list instead of clearing it, so an earlier reference from SelectSkills
        /// keeps the old moves.
        /// </summary>
        public void ClearSelectSkill() {
            m_SelectSkills = new List<GameSkillsData>();
        }
        private List<GameSkillsData> m_SelectSkills;

        #endregion

        #region Effect

        public List<GameSceneEffectData> CurPlayerEffectData;
        public List<GameSceneEffectData> CurBattlerEffectData;
        public List<GameSceneEffectData> CurPlayerRound2EffectData;
        public List<GameSceneEffectData> CurBattlerRound2EffectData;
        public List<string> effectUsedList = new List<string>();
        #endregion
        public bool canRotate = true;
        public bool isSkipStory = true;

        /// <summary>
        /// Controller name for each style; None and other styles get an empty string.
        /// </summary>
        public string GetAnimControllerByDanceType(DanceType pType) {
            switch (pType) {
                case DanceType.Ballet:
                    return "ShowAnimController_ballet";
                case DanceType.Hiphop:
                    return "ShowAnimController_hiphop";
                case DanceType.Jazz:
                    return "ShowAnimController_jazz";
                case DanceType.Latin:
                    return "ShowAnimController_latin";
                case DanceType.Challenge:
                    return "ShowAnimController_challenge";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same mapping as GetAnimControllerByDanceType with a _contest suffix.
        /// </summary>
        public string GetAnimControllerByDanceTypeInContest(DanceType pType) {
            switch (pType) {
                case DanceType.Ballet:
                    return "ShowAnimController_ballet_contest";
                case DanceType.Hiphop:
                    return "ShowAnimController_hiphop_contest";
                case DanceType.Jazz:
                    return "ShowAnimController_jazz_contest";
                case DanceType.Latin:
                    return "ShowAnimController_latin_contest";
                case DanceType.Challenge:
                    return "ShowAnimController_challenge_contest";
                default:
                    return string.Empty;
            }
        }

        //两种不同进入模式，一种是带入previous scene,一种是在map界面直接进入模式，在进入编排时有影响
        public DanceType curEnterDanceType = DanceType.Ballet;
        /// <summary>
        /// Defaults to Sam; RandomClubNPC overwrites it with one of three characters.
        /// </summary>
        public CharacterID m_CurClubCharacterID = CharacterID.Sam;

        public int curMapPopupStatus = -1;

        public DanceType curDanceType = DanceType.None;

        /// <summary>
        /// Read by getRoleEntity in Contest to choose the teacher prefab. It must be set before the
        /// teacher is first requested, since the object is then cached.
        /// </summary>
        public DanceType curContestDanceType = DanceType.None;

        /// <summary>
        /// Stores the current role's pick for one makeup category, replacing any earlier pick for
        /// it. Lipgloss and lipstick exclude each other: choosing one also removes the other, so
        /// setting Lipstick 3 after Lipgloss 5 leaves only Lipstick 3.
        /// </summary>
        public void SetCurRoleMakeupData(TallenorMakeupCategory pCategory, int pIndex)
        {
            var tTempData = m_CurRoleMakeupDatas.Find(match => match.m_CurMakeupCategory == pCategory);
            var tNewData = new GameCharacterMakeupData(pCategory, pIndex);
            if (tTempData != null)
            {
                m_CurRoleMakeupDatas.Remove(tTempData);
            }

            if (pCategory == TallenorMakeupCategory.Lipgloss)
            {
                tTempData = m_CurRoleMakeupDatas.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Lipstick);
                if (tTempData != null)
                {
                    m_CurRoleMakeupDatas.Remove(tTempData);
                }
            }
            else if (pCategory == TallenorMakeupCategory.Lipstick)
            {
                tTempData = m_CurRoleMakeupDatas.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Lipgloss);
                if (tTempData != null)
                {
                    m_CurRoleMakeupDatas.Remove(tTempData);
                }
            }

            m_CurRoleMakeupDatas.Add(tNewData);
        }
        
        /// <summary>
        /// Per-instance flag set by ShowRateusPopup. It is not persisted, so it resets with a new
        /// GameGlobalData.
        /// </summary>
        private bool rateusShowed = false;
    }
}
