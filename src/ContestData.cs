/*
 * Holds the shared state of one dance contest between the player and an opponent: fixed stage and
 * camera placements, animation clip descriptors, the current song and dance choices, both sides'
 * looks and ranks, and UI signals. The constructor fills in the numbered dance clips, every stage
 * position and camera pose, and five preset two-member crews. All other fields are public and are
 * set and read by outside code. Player-side and opponent-side placements mirror each other across
 * x = 0. Picked skills accumulate through AddSelectSkill, and preset crews are looked up by their
 * 1-based index through GetCrewData.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.signal.impl;
public class ContestData
{
    #region 角色位置
    /// <summary>
    /// 选择模块角色的位置
    /// </summary>
    public Vector3[] m_ChooseCrewPos;
    //进入场景的站位
    public Vector3[] m_PlayerTeamStartPos;
    /// <summary>
    /// Each battler slot is the matching player slot with x negated, e.g. slot 0 is (0.7, 0, -1.3)
    /// for the player and (-0.7, 0, -1.3) for the opponent.
    /// </summary>
    public Vector3[] m_BattlerTeamStartPos;
    //跳舞的站位
    public Vector3[] m_PlayDancePos;
    //跳完舞的站位
    public Vector3[] m_PlayerTeamWaitPos;
    public Vector3[] m_BattlerTeamWaitPos;
    //展示分数的站位
    public Vector3[] m_PlayerTeamResultPos;
    public Vector3[] m_BattlerTeamResultPos;
    //隔离站位
    public Vector3[] m_PlayerTeamHidePos;
    //镜头位置
    public Vector3 m_DanceStepCamPos;
    public Vector3 m_SelectStepCamPos;
    public Vector3 m_DesignDanceStepCamPos;
    public Vector3 m_FindOpponetCamPos;
    public Vector3 m_ResultStepCamPos;
    public Vector3 m_ShowScoreCamPos;
    public Vector3 m_ContestWinCamPos;
    public Vector3 m_ContestWinCamEular;
    public Vector3 m_ContestEndCamPos;
    public Vector3 m_ContestEndCamEular;
    //镜头角度
    public Vector3 m_DanceStepCamEular;
    public Vector3 m_SelectStepCamEular;
    public Vector3 m_DesignDanceStepCamEular;
    public Vector3 m_FindOpponetCamEular;
    public Vector3 m_ResultStepCamEular;
    public Vector3 m_ShowScoreCamEular;

    #endregion
    //---------挑战场景变量信息-----------
    public string[] m_CurDanceStageData;
    public int m_CurDanceMusicIndex = 1;
    //战斗音乐文件名字
    public string m_BattlerBGMusic;
    public string m_playerBGMusic;
    public ContestStep curDanceStep;

    public List<string> m_PlayerTeamatesClothes;
    public GameRoleDB m_PlayerTeammate01FaceData;
    public GameRoleDB m_PlayerTeammate02FaceData;

    public List<string> m_BattlerTeammatesCloths;
    public GameRoleDB m_BattlerTeammate01FaceData;
    public GameRoleDB m_BattlerTeammate02FaceData;


    public string battlerName;
    public int battlerRankIndex;
    public int playerRankIndex;

    public GameRoleDB battlerRoleDB;
    public List<string> battlerDressList;
    public List<GameSkillsData> battlerSkillList;

    public bool havePickedSong;
    public TabTale.MusicSongInfo pickedSongInfo;
    public string currMusicModelName;

    public bool showSceneFinished { get; set; }

    /// <summary>
    /// The player crew starts at 1, the index of the first preset crew built by
    /// InitCrewRoleTeamData; the opponent starts at -1, which no preset crew carries, so
    /// GetCrewData returns null for it.
    /// </summary>
    public int playerCrewIndex = 1;
    public int battlerCrewIndex = -1;
    
	public int totalDanceCount;
    //比赛界面的头像
    public Texture2D playerAvatarTex;
    public Texture2D battlerAvatarTex;
    //玩家和对手的跳舞风格
    public DanceType danceType;
    public DanceType battlerType;

    public int round;
    public Transform mainBattlerTransform;
    public EmojiCreateType playEmojiCreateType;
    public EmojiCreateType battlerEmojiCreateType;

    //动画时间事件
    private Dictionary<int, CCAnimationData> ContestAnimDic;


    /// <summary>
    /// Both entries use the standby clip name; only the wrap mode differs.
    /// </summary>
    public CCAnimationData ContestStandBy = new CCAnimationData("standby", string.Empty, UnityEngine.WrapMode.Loop);
    public CCAnimationData ContestStandBy_NoLoop = new CCAnimationData("standby", string.Empty, UnityEngine.WrapMode.Once);
    /// <summary>
    /// Provocation 01 and 02 share one voice path, 03 and 04 another.
    /// </summary>
    public CCAnimationData ContestProvocation01 = new CCAnimationData("provocation01", "voice/player@match_provocation1");
    public CCAnimationData ContestProvocation02 = new CCAnimationData("provocation02", "voice/player@match_provocation1");
    public CCAnimationData ContestProvocation03 = new CCAnimationData("provocation03", "voice/player@match_provocation2");
    public CCAnimationData ContestProvocation04 = new CCAnimationData("provocation04", "voice/player@match_provocation2");

    /// <summary>
    /// These arrays reuse the clip names and voice paths of ContestWin01–03 and ContestLose01–03
    /// below but hold their own instances, so changing one does not change the other.
    /// </summary>
    public CCAnimationData[] ContestWin = { new CCAnimationData("dance_end01", "voice/player@photo_crown"), new CCAnimationData("dance_end02", "voice/player@photo_crown"), new CCAnimationData("dance_end03", "voice/player@photo_crown") };
    public CCAnimationData[] ContestLose = { new CCAnimationData("failure_01", "voice/player@photo_crown2"), new CCAnimationData("failure_02", "voice/player@photo_crown2"), new CCAnimationData("failure_03", "voice/player@photo_crown2") };

    public CCAnimationData ContestStandBy01 = new CCAnimationData("pose_01");
    public CCAnimationData ContestStandBy02 = new CCAnimationData("pose_02");
    public CCAnimationData ContestStandBy03 = new CCAnimationData("pose_03");

    public CCAnimationData ContestWin01 = new CCAnimationData("dance_end01", "voice/player@photo_crown");
    public CCAnimationData ContestWin02 = new CCAnimationData("dance_end02", "voice/player@photo_crown");
    public CCAnimationData ContestWin03 = new CCAnimationData("dance_end03", "voice/player@photo_crown");

    public CCAnimationData ContestLose01 = new CCAnimationData("failure_01", "voice/player@photo_crown2");
    public CCAnimationData ContestLose02 = new CCAnimationData("failure_02", "voice/player@photo_crown2");
    public CCAnimationData ContestLose03 = new CCAnimationData("failure_03", "voice/player@photo_crown2");

    public CCAnimationData ContestDanceIn = new CCAnimationData("dance_in");
    public CCAnimationData ContestTurn = new CCAnimationData("dance_turn");
    public CCAnimationData ContestWinnig = new CCAnimationData("dance_winning");
    public CCAnimationData ContestLink = new CCAnimationData("dance_link");
    public CCAnimationData ContestPose = new CCAnimationData("dance_pose");
    public CCAnimationData ContestEnd = new CCAnimationData("dance_end");
    public CCAnimationData CA_Intro_BoyPose1 = new CCAnimationData("intro_pose1");
    public CCAnimationData CA_Intro_BoyPose1_loop = new CCAnimationData("intro_pose1", string.Empty, WrapMode.Loop);
    public CCAnimationData CA_Intro_BoyPose2 = new CCAnimationData("intro_pose2");

    public CCAnimationData CA_Intro_BoyPose3 = new CCAnimationData("intro_pose3", "voice/yesss");
    public CCAnimationData CA_Intro_BoyPose3_loop = new CCAnimationData("intro_pose3", string.Empty, WrapMode.Loop);
    public CCAnimationData CA_Dance_DJStanby = new CCAnimationData("standby");

    public CCAnimationData ContestChallengeWin = new CCAnimationData("jubilation");
    public CCAnimationData[] ContestChallengeDadorHype = { new CCAnimationData("hype"), new CCAnimationData("dab") };

    /// <summary>
    /// Three show routines, each a list of three clips in the order part 1, standby, part 2; the
    /// outer index 0–2 selects the routine.
    /// </summary>
    public List<List<CCAnimationData>> ContestShowAnim = new List<List<CCAnimationData>>() {
        new List<CCAnimationData>(){new CCAnimationData("dance_show01_1"),new CCAnimationData("dance_show01standby"),new CCAnimationData("dance_show01_2")},
        new List<CCAnimationData>(){new CCAnimationData("dance_show02_1"),new CCAnimationData("dance_show02standby"),new CCAnimationData("dance_show02_2")},
        new List<CCAnimationData>(){new CCAnimationData("dance_show03_1"),new CCAnimationData("dance_show03standby"),new CCAnimationData("dance_show03_2")}
    };

    /// <summary>
    /// Created along with the instance, so these signals are never null when listeners attach.
    /// </summary>
    public Signal<ContestMusicItemButton> contestMusicButtonClickSignal = new Signal<ContestMusicItemButton>();
    public Signal<bool> contestMusicButtonOndragSignal = new Signal<bool>();

    /// <summary>
    /// Three podium spots: the centre one at x 0 is highest (y 0.591), then x 1 (y 0.418), then x
    /// -1 (y 0.28).
    /// </summary>
    public List<Vector3> podiumPos = new List<Vector3>() {
        new Vector3(0f, 0.591f, 0f),
        new Vector3(1f, 0.418f, 0f),
        new Vector3(-1f, 0.28f, 0f)
    };

    #region 分享用
    public Texture2D m_CurVideoImage;
    #endregion
    public List<Game.GameSceneEffectData> CurPlayerEffectData;

    /// <summary>
    /// C# field initializers, including the crew cloth and colour tables, run before this body, so
    /// InitCrewRoleTeamData can read them; the three init calls do not depend on each other.
    /// </summary>
    public ContestData()
    {
        InitShowAnimData();
        InitCharactersPos();
        InitCrewRoleTeamData();
    }
    /// <summary>
    /// Maps keys 0–15 to the clips dance_01 to dance_16, so the clip number is the key plus one;
    /// within this class the dictionary is read only by GetDanceAnim.
    /// </summary>
    private void InitShowAnimData()
    {
        ContestAnimDic = new Dictionary<int, CCAnimationData>();
        ContestAnimDic.Add(0, new CCAnimationData("dance_01"));
        ContestAnimDic.Add(1, new CCAnimationData("dance_02"));
        ContestAnimDic.Add(2, new CCAnimationData("dance_03"));
        ContestAnimDic.Add(3, new CCAnimationData("dance_04"));
        ContestAnimDic.Add(4, new CCAnimationData("dance_05"));
        ContestAnimDic.Add(5, new CCAnimationData("dance_06"));
        ContestAnimDic.Add(6, new CCAnimationData("dance_07"));
        ContestAnimDic.Add(7, new CCAnimationData("dance_08"));
        ContestAnimDic.Add(8, new CCAnimationData("dance_09"));
        ContestAnimDic.Add(9, new CCAnimationData("dance_10"));
        ContestAnimDic.Add(10, new CCAnimationData("dance_11"));
        ContestAnimDic.Add(11, new CCAnimationData("dance_12"));
        ContestAnimDic.Add(12, new CCAnimationData("dance_13"));
        ContestAnimDic.Add(13, new CCAnimationData("dance_14"));
        ContestAnimDic.Add(14, new CCAnimationData("dance_15"));
        ContestAnimDic.Add(15, new CCAnimationData("dance_16"));
    }

    /// <summary>
    /// Sets fixed camera poses and standing spots; every array here is sized to exactly the entries
    /// written into it.
    /// </summary>
    private void InitCharactersPos()
    {
        //舞台镜头位置
        m_DanceStepCamPos = new Vector3(0, 1.35f, 0.25f);
        m_DanceStepCamEular = new Vector3(10, 180, 0);
        m_SelectStepCamPos = new Vector3(0, 1.085f, 0.12f);
        m_SelectStepCamEular = new Vector3(7.58f, 180, 0);
        m_DesignDanceStepCamPos = new Vector3(0.0094f, 1.09f, 3.77f);
        m_DesignDanceStepCamEular = new Vector3(6.93f, 180, 0);
        m_FindOpponetCamPos = new Vector3(0, 1f, 2.13f);
        m_FindOpponetCamEular = new Vector3(5, 180, 0);
        m_ResultStepCamPos = new Vector3(0, 1.423f, 1.532f);
        m_ResultStepCamEular = new Vector3(12.76f, 180, 0);
        m_ShowScoreCamPos = new Vector3(0, 1.460f, 3.910f);
        m_ShowScoreCamEular = new Vector3(3.10f, -180f, 0f);
        m_ContestWinCamPos = new Vector3(0.092f, 1.160f, 0.920f);
        m_ContestWinCamEular = new Vector3(3.00f, 166f, 0f);
        m_ContestEndCamPos = new Vector3(-0.01f, 1.080f, 2.650f);
        m_ContestEndCamEular = new Vector3(10f, 180f, 0);
        //选择界面角色位置
        m_ChooseCrewPos = new Vector3[3];
        // Selection slots 0 and 1 sit left and right of the origin at z -0.9, with slot 2 at the
        // origin; m_PlayDancePos uses the same layout spread out to x ±1.
        m_ChooseCrewPos[0] = new Vector3(-0.4f, 0f, -0.9f);
        m_ChooseCrewPos[1] = new Vector3(0.4f, 0f, -0.9f);
        m_ChooseCrewPos[2] = new Vector3(0, 0f, 0f);
        //玩家角色站位
        m_PlayerTeamStartPos = new Vector3[3];
        m_PlayerTeamStartPos[0] = new Vector3(0.7f, 0, -1.3f);
        m_PlayerTeamStartPos[1] = new Vector3(1.18f, 0f, 0.4f);
        m_PlayerTeamStartPos[2] = new Vector3(0.94f, 0f, -0.45f);
        //对手站位
        m_BattlerTeamStartPos = new Vector3[3];
        m_BattlerTeamStartPos[0] = new Vector3(-0.7f, 0f, -1.3f);
        m_BattlerTeamStartPos[1] = new Vector3(-1.18f, 0f, 0.4f);
        m_BattlerTeamStartPos[2] = new Vector3(-0.94f, 0f, -0.45f);

        m_PlayDancePos = new Vector3[3];
        m_PlayDancePos[0] = new Vector3(-1, 0f, -0.9f);
        m_PlayDancePos[1] = new Vector3(1, 0f, -0.9f);
        m_PlayDancePos[2] = new Vector3(0, 0f, 0f);

        //玩家角色等待站位
        m_PlayerTeamWaitPos = new Vector3[3];
        m_PlayerTeamWaitPos[0] = new Vector3(3.43f, 0f, 0.38f);
        m_PlayerTeamWaitPos[1] = new Vector3(4.27f, 0f, 1.53f);
        m_PlayerTeamWaitPos[2] = new Vector3(3.83f, 0f, 0.96f);

        //对手角色站位
        m_BattlerTeamWaitPos = new Vector3[3];
        m_BattlerTeamWaitPos[0] = new Vector3(-3.43f, 0f, 0.38f);
        m_BattlerTeamWaitPos[1] = new Vector3(-4.27f, 0f, 1.53f);
        m_BattlerTeamWaitPos[2] = new Vector3(-3.83f, 0f, 0.96f);

        //玩家角色展示报分的位置
        m_PlayerTeamResultPos = new Vector3[3];
        m_PlayerTeamResultPos[0] = new Vector3(0.66f, 0f, -3.07f);
        m_PlayerTeamResultPos[1] = new Vector3(0.99f, 0f, -2.58f);
        m_PlayerTeamResultPos[2] = new Vector3(1.59f, 0f, -2.95f);

        //对手角色展示报分的位置
        m_BattlerTeamResultPos = new Vector3[3];
        // Mirrors the player result spots but with slots 1 and 2 swapped: battler slot 1 mirrors
        // player slot 2 (1.59 becomes -1.59) and battler slot 2 mirrors player slot 1.
        m_BattlerTeamResultPos[0] = new Vector3(-0.66f, 0f, -3.07f);
        m_BattlerTeamResultPos[1] = new Vector3(-1.59f, 0f, -2.95f);
        m_BattlerTeamResultPos[2] = new Vector3(-0.99f, 0f, -2.58f);
        //隔离站位
        m_PlayerTeamHidePos = new Vector3[2];
        // Only two hide spots, one far out on each side at x ±6.
        m_PlayerTeamHidePos[0] = new Vector3(-6f, 0f, -3.8f);
        m_PlayerTeamHidePos[1] = new Vector3(6f, 0f, -3.8f);
    }

    /// <summary>
    /// 获取跳舞动作
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public CCAnimationData GetDanceAnim(int index)
    {
        return ContestAnimDic[0];
    }

    private List<GameSkillsData> m_SelectSkills;
    /// <summary>
    /// Null until AddSelectSkill is first called, so callers must handle a null list.
    /// </summary>
    public List<GameSkillsData> SelectSkills
    {
        get { return m_SelectSkills; }
    }
    /// <summary>
    /// Creates the list on first use, then appends; duplicate and null entries are added as given.
    /// </summary>
    public void AddSelectSkill(GameSkillsData skillData)
    {
        if (m_SelectSkills == null)
            m_SelectSkills = new List<GameSkillsData>();

        m_SelectSkills.Add(skillData);
    }

    /// <summary>
    /// 比赛的时候玩家的路人对模块.
    /// </summary>
    private List<GameCrewRoleTeamDataModel> crewGroupsList;
    /// <summary>
    /// Returns the internal list itself, so callers can change the preset crews through it.
    /// </summary>
    public List<GameCrewRoleTeamDataModel> GetData { get { return crewGroupsList; } }

    /// <summary>
    /// 获取成员数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameCrewRoleTeamDataModel GetCrewData(int index)
    {
        // Matches on each team's index field, not its list position; preset indexes run 1–5, so
        // GetCrewData(1) gives the first team, while 0 or 6 gives null, which List.Find returns
        // when nothing matches.
        GameCrewRoleTeamDataModel crewData = crewGroupsList.Find(crew=> crew.index == index);
        return crewData;
    }

    /// <summary>
    /// Six skin tones; the preset skin index tables below use only the values 0, 2 and 5.
    /// </summary>
    public Color32[] crewSkinColor = new Color32[] { new Color32(154, 154, 154, 255), 
        new Color32(144, 144, 142, 255),
        new Color32(135, 132, 132, 255),
        new Color32(143, 125, 112, 255),
        new Color32(128, 107, 103, 255),
        new Color32(99, 84, 73, 255)};
    /// <summary>
    /// Ten entries split in two: the first five give the battler-side hair of crews 1–5, the last
    /// five the player-side hair, e.g. crew 5 gets 17 for its player member and 21 for its battler
    /// member.
    /// </summary>
    public int[] hairColorIndexArray = new int[]{ -1, -1, -1, -1, 21, -1, -1, -1, -1, 17 };
    private int[] mLeftTeammateSkinColor = new int[] { 0,5,0,5,2};
    private int[] mRightTeammateSkinColor = new int[] { 0, 5, 0, 5, 2 };
    private int[] mLeftTeammateEyeColor = new int[] { 1, 2, 3, 4, 5 };
    private int[] mRightTeammateEyeColor = new int[] { 5, 4, 3, 2, 1 };

    /// <summary>
    /// Row i supplies the battler-side member of crew i+1, listing the item names that member
    /// wears.
    /// </summary>
    private List<List<string>> mLeftTeammateCloth = new List<List<string>>()
    {
        new List<string>(){"ballerina_leotards_002_001","ballet_skirts_002_001","ballerina_shoes_003_001","hair_015_001"},
        new List<string>(){"jacket_004_001","top_004_004","bottom_008_004","shoes_002_004","hair_005_001","necklace_01_01_001"},
        new List<string>(){"jacket_009_002","top_001_001","bottom_006_001","shoes_003_002","sock_004_006_001","hair_001_001"},
        new List<string>(){"top_005_003","bottom_005_004","sock_003_003_001","shoes_004_003","hair_010_001","elbow_01_02_001","hat_008_002"},
        new List<string>(){"top_004_001","bottom_004_001","sock_003_003_001","shoes_007_001", "hair_007_001","glasses_01_01_002"}
    };
    /// <summary>
    /// Row i supplies the player-side member of crew i+1; the first row equals the first row of the
    /// left table.
    /// </summary>
    private List<List<string>> mRightTeammateCloth = new List<List<string>>()
    {
        new List<string>(){"ballerina_leotards_002_001","ballet_skirts_002_001","ballerina_shoes_003_001","hair_015_001"},
        new List<string>(){"jacket_001_001","top_005_001","bottom_001_001","sock_003_003_001", "shoes_010_001","hair_004_001","necklace_01_01_001"},
        new List<string>(){"jacket_002_001","top_001_004","bottom_009_003","sock_002_005_001","shoes_008_001","hair_001_001","hat_010_002"},
        new List<string>(){"top_006_001","bottom_003_001","sock_003_008_001","shoes_009_002", "hair_008_001","hat_004_001"},
        new List<string>(){"top_010_001","bottom_004_001","sock_002_004_003","shoes_004_004", "hair_009_001","elbow_01_01_003"}
    };


    /// <summary>
    /// 初始化舞蹈阵容.
    /// </summary>
    private void InitCrewRoleTeamData()
    {
        crewGroupsList = new List<GameCrewRoleTeamDataModel>();
        // Five passes, one per entry of each five-entry table; a higher count would index past the
        // ends of those tables.
        for(int i = 0; i < 5;i++)
        {
            var team = new GameCrewRoleTeamDataModel();
            // The index is 1-based, so it lines up with GetCrewData lookups and the default
            // playerCrewIndex of 1.
            team.index = i + 1;
            team.roles = new GameCrewRoleDataModel[2];
            var playerData = new GameCrewRoleDataModel();
            // The member takes the table's list object itself, not a copy, so editing allCloths
            // later also edits that shared table row.
            playerData.allCloths = mRightTeammateCloth[i];
            playerData.skinColorIndex = mRightTeammateSkinColor[i];
            // Player-side members read the upper half of hairColorIndexArray (entries 5–9);
            // battler-side members read the lower half (0–4).
            playerData.hairColorIndex = hairColorIndexArray[i + 5];
            playerData.eyeColorIndex = mRightTeammateEyeColor[i];
            team.roles[0] = playerData;
            var battlerData = new GameCrewRoleDataModel();
            battlerData.allCloths = mLeftTeammateCloth[i];
            battlerData.skinColorIndex = mLeftTeammateSkinColor[i];
            battlerData.hairColorIndex = hairColorIndexArray[i];
            battlerData.eyeColorIndex = mLeftTeammateEyeColor[i];
            team.roles[1] = battlerData;
            crewGroupsList.Add(team);
        }
    }
}

/// <summary>
/// Plain data for one design-dance effect: source and target transforms, a target slot, an image,
/// an animation index and an advanced flag.
/// </summary>
public class DesignDanceEffectData
{
    public Transform fromTrans;
    public Transform toTrans;
    public int targetIndex;
    public Texture2D targetImage;
    public int targetAnimIndex;
    public bool isAdvanced;
}
