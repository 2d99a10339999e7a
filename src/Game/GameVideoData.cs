/*
 * Plain data classes describing one recorded dance video: the two characters' clothes, makeup and
 * roles, the stage, skills and timed effects for each side, the music, the crews and ranks, and a
 * like counter. GameVideoModel stores a whole GameVideoData as a JSON string and rebuilds it with
 * LitJson's JsonMapper.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;

namespace Game
{
    public class GameCharacterVideoData
    {
        public List<string> m_CurPlayerDressData;
        public List<GameCharacterMakeupData> m_CurPlayerMakeupData;
        public GameRoleDB m_CurRoleData;
    }

    public class GameSceneVideoData
    {
        public string[] m_CurDanceStageData;
        public List<GameSkillsData> m_CurPlayerSkillData;
        public List<GameSkillsData> m_CurBattlerSkillData;
        public List<GameSceneEffectData> m_CurPlayerEffectData;
        public List<GameSceneEffectData> m_CurPlayerRound2EffectData;//oppo add
        public List<GameSceneEffectData> m_CurBattlerEffectData;
        public List<GameSceneEffectData> m_CurBattlerRound2EffectData;//oppo add
        public string m_BattlerMusicName;
        public string m_PlayerMusicName;

		#region 新加音乐数据, 上面两个音乐弃用
		/// <summary>
		/// m_PickedSongInfo is read only when this flag is set; CaneShowVideo checks both.
		/// </summary>
		public bool m_havePickedSong;
		public MusicSongInfo m_PickedSongInfo;
		#endregion
    }

    public class GameSceneEffectData
    {
        public string m_Prefab = String.Empty;
        public float m_Time;
        public bool m_Add = true;

        /// <summary>
        /// A parameterless constructor next to the convenience one keeps the type constructible
        /// without arguments, which LitJson needs when it rebuilds objects.
        /// </summary>
        public GameSceneEffectData()
        {

        }

        public GameSceneEffectData(float time, string prefabName, bool isAdd = true)
        {
            m_Time = time;
            m_Prefab = prefabName;
            m_Add = isAdd;
        }
    }

    public class GameCharacterMakeupData
    {
        public TallenorMakeupCategory m_CurMakeupCategory;
        public int m_Index;

        public GameCharacterMakeupData()
        {

        }

        public GameCharacterMakeupData(TallenorMakeupCategory pCategory, int pIndex)
        {
            m_CurMakeupCategory = pCategory;
            m_Index = pIndex;
        }
    }

    public class GameVideoData
    {
        public int m_DanceType = 1;
        public int m_BattlerDanceType = 2;
        /// <summary>
        /// Both crew indexes start at -1 rather than 0 until they are set.
        /// </summary>
        public int m_PlayerCrewIndex = -1;
        public int m_BattlerCrewIndex = -1;
        public TallenorSceneID m_SceneId;
        public bool m_NewVideo = true; // 标识是否是新的视频,如果是就显示NEW标签
        public string m_VideoImagePath = String.Empty; // 缩略图存储路径
        public bool m_IsMine; // 标识是否是播放自己录制的视频还是对手的视频
        public bool useRoseInShow = true; // 表示角色是否用导出来的模型
        public GameCharacterVideoData m_CurCharacterData; // 角色Dress和Makeup数据
        public GameCharacterVideoData m_BattlerCharacterData; // 对手角色Dress和Makeup数据
        public List<string> m_PlayerTeamatesClothes;
        public GameRoleDB m_PlayerTeammate01FaceData;
        public GameRoleDB m_PlayerTeammate02FaceData;

        public List<string> m_BattlerTeammatesCloths;
        public GameRoleDB m_BattlerTeammate01FaceData;
        public GameRoleDB m_BattlerTeammate02FaceData;

        public GameSceneVideoData m_CurSceneData; // 舞台数据，包括技能，语法效果和相关图片资源数据
        public LikesBase likeBase;
        //对手信息
        public string m_BattlerName;
        public int m_BattlerRankIndex;
        public int m_PlayerRankIndex;
        public string m_BattlerAvatarPath;
        public string m_PlayerAvatarPath;
    }
	/// <summary>
	/// Like counter with a base count, a growth factor and the time it was saved; GetFansNum in
	/// VideoDataExtensions turns these into a current count.
	/// </summary>
	public class LikesBase{
		public int baseLikeNum;
		public int baseFactore;
		public string savetime;
		public LikesBase(){}
		public LikesBase(int likenum,int factore,string time){
			baseLikeNum = likenum;
			baseFactore = factore;
			savetime = time;
		}
	}
}
