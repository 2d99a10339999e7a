/*
 * Reads the game-design tables once, in the constructor, from the JSON text assets under
 * Resources/GLD, and turns them into typed objects for the rest of the game. Six of the raw texts
 * are kept as strings; the Mission and DailyBonus texts are parsed and then dropped. The static
 * helpers ToFloat, Row and ParseDance are shared with the other design-table classes, which use
 * them while they are being built here.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The game-design data, read from the JSON files under Resources/GLD when first bound. The raw
    /// texts are kept for the debug viewer; the gym reads its own table from GYMSkillJsonData.
    /// </summary>
    public class GameGLDData
    {
        public string EpisodePlanJsonData { get; private set; }
        public string LevelProgressionJsonData { get; private set; }
        public string SkillProgressionJsonData { get; private set; }
        public string DanceSkillJsonData { get; private set; }
        public string GYMSkillJsonData { get; private set; }
        public string ShowScoreJsonData { get; private set; }

        public GameEpisodePlanData m_EpisodePlanData { get; private set; }
        public GameLevelGLDData m_LevelGLDData { get; private set; }
        public GameScoresGLD scoresData { get; private set; }
        public GameMissionGLD missionGLD { get; private set; }
        public GameDailyBonusGLD dailyBonusGld { get; private set; }

        /// <summary>
        /// Mission definitions by id: story missions and the side-mission templates.
        /// </summary>
        public Dictionary<int, JsonData> m_MissionDatas { get; private set; }

        public GameGLDData()
        {
            EpisodePlanJsonData = LoadText("EpisodePlan");
            LevelProgressionJsonData = LoadText("LevelProgression");
            SkillProgressionJsonData = LoadText("SkillProgression");
            DanceSkillJsonData = LoadText("DanceSkill");
            GYMSkillJsonData = LoadText("GYMSkill");
            ShowScoreJsonData = LoadText("ShowScore");

            // The level-progression text is parsed once and handed to both builders, which read
            // different keys from it ("sceneXP" and "starXP").
            JsonData levelProgression = JsonMapper.ToObject(LevelProgressionJsonData);
            m_EpisodePlanData = new GameEpisodePlanData(JsonMapper.ToObject(EpisodePlanJsonData), levelProgression);
            m_LevelGLDData = new GameLevelGLDData(levelProgression, JsonMapper.ToObject(SkillProgressionJsonData), JsonMapper.ToObject(DanceSkillJsonData));
            scoresData = new GameScoresGLD(JsonMapper.ToObject(ShowScoreJsonData));
            // Mission and DailyBonus are loaded and parsed here without keeping their text.
            ReadMissions(JsonMapper.ToObject(LoadText("Mission")));
            dailyBonusGld = ReadDailyBonus(JsonMapper.ToObject(LoadText("DailyBonus")));
        }

        private static string LoadText(string pName)
        {
            // "EpisodePlan" becomes the asset path "GLD/EpisodePlan" under Resources; if the asset
            // is missing, Resources.Load returns null and reading text throws.
            return Resources.Load<TextAsset>("GLD/" + pName).text;
        }

        private void ReadMissions(JsonData pMission)
        {
            JsonData timing = pMission["newMissionDelay"];
            missionGLD = new GameMissionGLD();
            // The delays go through ToFloat, so a delay written as 5 and one written as 5.5 are
            // both read.
            missionGLD.Min = ToFloat(timing["Min"]);
            missionGLD.Max = ToFloat(timing["Max"]);
            missionGLD.Min1 = ToFloat(timing["Min1"]);
            missionGLD.Max1 = ToFloat(timing["Max1"]);

            m_MissionDatas = new Dictionary<int, JsonData>();
            JsonData missions = pMission["missions"];
            for (int i = 0; i < missions.Count; i++)
            {
                // Missions are keyed by their "id"; a later entry with an id already seen replaces
                // the earlier one.
                m_MissionDatas[(int)missions[i]["id"]] = missions[i];
            }
        }

        private static GameDailyBonusGLD ReadDailyBonus(JsonData pDailyBonus)
        {
            GameDailyBonusGLD bonus = new GameDailyBonusGLD();
            JsonData days = pDailyBonus["days"];
            for (int i = 0; i < days.Count; i++)
            {
                JsonData row = days[i];
                DailyRewardItemData reward = new DailyRewardItemData();
                // Enum.Parse matches the name case-sensitively and throws on any name that is not
                // a DailyRewardType member.
                reward.type = (DailyRewardType)Enum.Parse(typeof(DailyRewardType), (string)row["type"]);
                reward.count = (int)row["count"];
                // itemId, itemIcon and sceneId are read for every row, including XP and ticket
                // rewards.
                reward.itemId = (string)row["itemId"];
                reward.itemIcon = (string)row["itemIcon"];
                reward.sceneId = (TallenorSceneID)Enum.Parse(typeof(TallenorSceneID), (string)row["sceneId"]);
                bonus.dayRewards.Add(reward);
            }
            return bonus;
        }

        /// <summary>
        /// A JSON number as float, whether it was written with or without a fraction.
        /// </summary>
        public static float ToFloat(JsonData pValue)
        {
            // LitJson stores 2 as an int and 2.5 as a double, and a cast must match the stored
            // kind, so each kind is checked before converting: 2 gives 2f and 2.5 gives 2.5f.
            if (pValue.IsInt)
            {
                return (int)pValue;
            }
            if (pValue.IsLong)
            {
                return (long)pValue;
            }
            return (float)(double)pValue;
        }

        /// <summary>
        /// The row at pIndex of a design table; indices before the first or past the last row give
        /// that row.
        /// </summary>
        public static T Row<T>(List<T> pRows, int pIndex)
        {
            // With 4 rows, index 7 clamps to 3 (the last row) and index -1 clamps to 0; an empty
            // list still reads index 0 and throws.
            return pRows[Math.Max(0, Math.Min(pIndex, pRows.Count - 1))];
        }

        public static DanceType ParseDance(string pName)
        {
            // The name must match a DanceType member exactly; any other name makes Enum.Parse
            // throw.
            return (DanceType)Enum.Parse(typeof(DanceType), pName);
        }
    }
}
