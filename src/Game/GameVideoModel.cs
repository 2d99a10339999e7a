/*
 * Keeps the player's recorded videos and downloaded rank videos as JSON strings in
 * GameVideoRecordData. GameVideoRecordModel wraps that data and calls Save after every write
 * through its setters and mutators. Changes made directly on the lists returned by the getters
 * skip that Save call. The model also holds what is playing now: Show methods store the JSON and
 * instantiate a prefab from Resources. Helpers turn the stored JSON back into GameVideoData. An
 * extension on LikesBase computes a like count that grows with the hours since it was saved.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using LitJson;
using UnityEngine;
using TabTale;
using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// The three name methods return the same fixed string. Clone carries over only SaveStr, so the
    /// copy starts with empty lists and an empty newestVideo.
    /// </summary>
    public class GameVideoRecordData : IStateData
    {
        public List<string> myRecordVideoList = new List<string>(); //存储的视频优化对Json序列化,因为视频数量不会很多,所以Json序列化和实体类区别不大
        public List<string> RankVideoList = new List<string>();         //排行榜里村下载回来的对手视频Json
        public string newestVideo = string.Empty;
        public string SaveStr = String.Empty;

        public string GetStateName()
        {
            return "GameVideoState";
        }

        public override string ToString()
        {
            return "GameVideoState";
        }

        public string ToLogString()
        {
            return "GameVideoState";
        }

        public IStateData Clone()
        {
            return new GameVideoRecordData()
            {
                SaveStr = SaveStr,
            };
        }
    }

    public class GameVideoRecordModel : StateModel<GameVideoRecordData>
    {
        #region 状态存储相关

        // 玩家录制视频Json集合
        public List<string> MyRecordVideoList
        {
            get { return _data.myRecordVideoList; }
            set
            {
                _data.myRecordVideoList = value;
                Save();
            }
        }

        public List<string> RankVideoList
        {
            get { return _data.RankVideoList; }
            set
            {
                _data.RankVideoList = value;
                Save();
            }
        }

        /// <summary>
        /// list没有需要动态开辟扩容,而是直接修改值
        /// </summary>
        /// <param name="newData"></param>
        /// <param name="index"></param>
        public void UpdateMyVideo(string newData, int index)
        {
            // Indexes outside 0..Count-1 are ignored without saving; with 3 entries only 0, 1 and
            // 2 are written.
            if (MyRecordVideoList.Count - 1 < index || index < 0)
            {
                return;
            }
            MyRecordVideoList[index] = newData;
            Save();
        }

        public void UpDateRankVideo(string newData, int index)
        {
            if (RankVideoList.Count - 1 < index || index < 0)
            {
                return;
            }

            RankVideoList[index] = newData;
            Save();
        }

        // 添加玩家数据
        public void AddMyRankVideo(string playerVideoData)
        {
            _data.myRecordVideoList.Add(playerVideoData);
            Save();
        }
        // 移除数据

        public void RemoveMyRankVideo(int pIndex)
        {
            // Unlike UpdateMyVideo there is no range check here, so an out-of-range index makes
            // RemoveAt throw ArgumentOutOfRangeException.
            _data.myRecordVideoList.RemoveAt(pIndex);
            Save();
        }

        // 获取最新的数据
        public string GetMyNewVideo()
        {
            // Add appends, so the last entry is the newest; a null or empty list gives an empty
            // string.
            if ((null == _data.myRecordVideoList) ||
                (_data.myRecordVideoList.Count <= 0))
            {
                return String.Empty;
            }

            return _data.myRecordVideoList[_data.myRecordVideoList.Count - 1];
        }

        // 最新的数据的Json
        public string MyNewestVideo
        {
            get { return _data.newestVideo; }
            set
            {
                _data.newestVideo = value;
                Save();
            }
        }

        #endregion 状态存储相关

        #region 界面展示相关

        /// <summary>
        /// Resource names of the two prefabs ShowVideoByPath can instantiate.
        /// </summary>
        private readonly string videoPopupPrefabPath = "RecordVideoPopup";
        private readonly string videoFullScreenPrefabPath = "RecordVideoFullScreen";

        public bool autoPlayInVideoPopup = true;


        //展示视频的popup被关闭了
        public Signal videoCloseSignal = new Signal();

        //视频关闭
        public Signal videoEndSignal = new Signal();

        //视频获取到chache
        public Signal videoReadySignal = new Signal();

        //视频关闭(设置为关闭后，video popup会被关闭)
        public Signal triggerVideoCloseSignal = new Signal();


        // 当前正在播放的Json视频
        public string curVideoJsonData { get; set; }

        // 当前正在播放的实体视频
        public GameVideoData curVideoData { get; set; }

        /// <summary>
        /// 显示视频
        /// </summary>
        /// <param name="pVideoJson"></param>
        public void ShowVideoPopup(string pVideoJson)
        {
            // Null or empty JSON is ignored and leaves curVideoJsonData unchanged.
            if (String.IsNullOrEmpty(pVideoJson))
            {
                return;
            }
            // The JSON is stored before the prefab is instantiated, so it is already set while the
            // new object initialises.
            curVideoJsonData = pVideoJson;
            ShowVideoByPath(videoPopupPrefabPath);
        }

        public void ShowVideoFullScreen(string pVideoJson)
        {
            if (String.IsNullOrEmpty(pVideoJson))
            {
                return;
            }

            curVideoJsonData = pVideoJson;
            ShowVideoByPath(videoFullScreenPrefabPath);
        }

        private void ShowVideoByPath(string pPath)
        {
            GameObject videoPopup = (GameObject) Resources.Load(pPath);
            // The new instance is not kept; it lives in the scene on its own.
            videoPopup = (GameObject) GameObject.Instantiate(videoPopup);
        }

        public RenderTexture videoRenderTexture { get; set; }

        public bool isPlayingVideo { get; set; }
        public DanceVideoMusicControl videoMusicControl { get; set; }

        #endregion

        [Inject]
        public NetworkCheck networkCheck { get; set; }

        /// <summary>
        /// 检测是否能播放视频
        /// </summary>
        public bool CaneShowVideo(GameVideoData pVideoData)
        {
            // A null video can never be shown.
            if (pVideoData == null)
            {
                return false;
            }

            // Playback is refused only when offline and the picked song comes from Apple Music;
            // online, or with no picked song, the result is true.
            if (!networkCheck.HasInternetConnection())
            {
                if (pVideoData.m_CurSceneData.m_havePickedSong && pVideoData.m_CurSceneData.m_PickedSongInfo.IsSongFromAppleMusic)
                {
                    return false;
                }
            }

            return true;
        }

        #region 方便获取数据使用的方法

        // 根据下标获取视频则更数据
        public GameVideoData GetVideoDataByIndex(int pIndex)
        {
            // An index past the end returns null, and an empty stored string returns null too.
            if (pIndex >= MyRecordVideoList.Count)
            {
                return null;
            }
            string t_VideoJson = MyRecordVideoList[pIndex];
            if (String.IsNullOrEmpty(t_VideoJson))
            {
                return null;
            }

            GameVideoData t_VideoData = JsonMapper.ToObject<GameVideoData>(t_VideoJson);
            return t_VideoData;
        }

        // 根据Json转化为实体类
        public GameVideoData GetVideoDataByJson(string pVideoJson)
        {
            if (String.IsNullOrEmpty(pVideoJson))
            {
                return null;
            }

            GameVideoData t_VideoData = JsonMapper.ToObject<GameVideoData>(pVideoJson);
            return t_VideoData;
        }

        // 获取最新的Json
        public string GetLatestPlayerVideoJson
        {
            get
            {
                // Same value as GetMyNewVideo: the last entry, or an empty string when the list is
                // empty.
                if (MyRecordVideoList.Count > 0)
                {
                    return MyRecordVideoList[MyRecordVideoList.Count - 1];
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        // 获取玩家最新录制的视频数据
        public GameVideoData GetLatestPlayerVideoData
        {
            // An empty list yields an empty string, which GetVideoDataByJson turns into null.
            get { return GetVideoDataByJson(GetLatestPlayerVideoJson); }
        }

        #endregion
    }
}

public static class VideoDataExtensions
{
    /// <summary>
    /// Adds growth to the base like count: hours since savetime, raised to the power 0.25, times
    /// baseFactore, cut to an int. For example, factor 10 after 16 hours gives 10 × 2 = 20 extra;
    /// after 81 hours it gives 30. A savetime that is now or later counts as 0 hours, which adds
    /// nothing.
    /// </summary>
    public static int GetFansNum(this Game.LikesBase likeBase)
    {
        int fansNum = 0;
        DateTime timetemp = CCTool.StringConverToDateTime(likeBase.savetime);
        DateTime timenow = DateTime.Now;
        float hour = 0;
        if (DateTime.Compare(timetemp, timenow) < 0)
        {
            hour = (float)timenow.Subtract(timetemp).TotalHours;
        }

        fansNum = (int)(likeBase.baseFactore * Mathf.Pow(hour, 0.25f));
        return likeBase.baseLikeNum + fansNum;
    }
}
