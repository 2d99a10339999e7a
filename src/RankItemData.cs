using System.Collections.Generic;
using Game;
using LitJson;
using ZenmeNia;

/// <summary>
/// The fans rank list: the 50 seeded rank dancers (GameVideoRecordModel.RankVideoList) on a fixed
/// ladder of fans, 50 for the first down to 1 for the last, and the player's place among them by
/// CharacterFans. The list order is reshuffled by ChangeRankListForDance.
/// </summary>
public class RankItemData
{
    private const int MaxRank = 50;

    private static RankItemData s_Instance;

    private RankVideosData m_AllVideosData;

    public bool isLevelup;

    public static RankItemData Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new RankItemData();
            }
            return s_Instance;
        }
    }

    public RankVideosData AllVideosData
    {
        get
        {
            if (m_AllVideosData == null || m_AllVideosData.rankVideoData.Count == 0)
            {
                ChangeRankListForDance();
            }
            return m_AllVideosData;
        }
    }

    /// <summary>
    /// The player's rank now: one below every dancer with more fans, at most 50.
    /// </summary>
    public int CharacterCurIndex
    {
        get
        {
            int fans = TallenorRoot.GetInstance<GameRecordStateModel>().CharacterFans;
            int rank = 1 + AllVideosData.rankVideoData.FindAll(d => d.fansNum > fans).Count;
            return rank < MaxRank ? rank : MaxRank;
        }
    }

    /// <summary>
    /// Whether the player has climbed since the rank list was last shown; also stored in isLevelup.
    /// </summary>
    public bool IsLevelup()
    {
        isLevelup = CharacterCurIndex < TallenorRoot.GetInstance<GameRecordStateModel>().CharacterLastIndex;
        return isLevelup;
    }

    /// <summary>
    /// Rebuilds the list from the seeded rank videos in a new random order on the same fans ladder.
    /// </summary>
    public void ChangeRankListForDance()
    {
        List<string> videos = new List<string>(TallenorRoot.GetInstance<GameVideoRecordModel>().RankVideoList);
        m_AllVideosData = new RankVideosData();
        for (int rank = 1; videos.Count > 0 && rank <= MaxRank; rank++)
        {
            int pick = UnityEngine.Random.Range(0, videos.Count);
            JsonData video = JsonMapper.ToObject(videos[pick]);
            videos.RemoveAt(pick);

            RecordVideoData entry = new RecordVideoData();
            entry.showName = (string)video["m_CurCharacterData"]["m_CurRoleData"]["name"];
            entry.fansNum = MaxRank + 1 - rank;
            entry.curRankIndex = rank;
            entry.videoDataIndex = rank - 1;
            m_AllVideosData.rankVideoData.Add(entry);
        }
    }
}
