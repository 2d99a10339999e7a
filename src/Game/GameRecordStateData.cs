/*
 * Holds the raw saved fields behind GameRecordStateModel as public fields with starting values, so
 * a new instance is a fresh player. Its constructor queues every course from 1 to
 * GameGlobalData.m_MaxCourse in the makeup and hair salon lists. GetStateName gives the state's
 * name, and ToLogString gives a short summary of flow step, semester and XP.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// The main save: story flow, semester progress, skill levels, counters and per-key flags.
    /// Dates are kept as ticks and dance types by name so the data stays plain to serialize.
    /// </summary>
    public class GameRecordStateData : IStateData
    {
        /// <summary>
        /// Flow step 0 is the start of the first-time flow; the model treats 7 and above as
        /// finished.
        /// </summary>
        public int flowStep = 0;
        public int curSemester = 1;
        public int curSemesterPoint = 0;
        public int curYear = 1;
        public bool isNewSemester = false;
        public bool isChooseSemesterShowed = false;
        public int curDialogueID = 0;

        public int contestTickets = 0;
        public int characterFans = 0;
        /// <summary>
        /// Starts at 50, the last place in the 1 to 50 rank range.
        /// </summary>
        public int characterLastIndex = 50;
        public int countryLastIndex = 1;
        public int countryScore = 0;
        public int rankChangeStatus = 0;
        public int currentStar = 0;
        /// <summary>
        /// The star meter is full when currentStar reaches maxStar; the scene base then sends the
        /// player to the Contest unless tickets are unlimited.
        /// </summary>
        public int maxStar = 3;
        public int showCompleteTimes = 0;
        public int rateusShowedTimes = 0;
        public bool rateusEnabled = true;
        public string appVersion = string.Empty;

        public int danceBalletLevel = 1;
        public int danceHiphopLevel = 1;
        public int danceJazzLevel = 1;
        public int danceLatinLevel = 1;
        public int fitnessLevel = 1;
        public float danceBalletProgress = 0;
        public float danceHiphopProgress = 0;
        public float danceJazzProgress = 0;
        public float danceLatinProgress = 0;
        public float fitnessProgress = 0;

        /// <summary>
        /// Class level per dance type name; a type missing here has not been started (-1).
        /// </summary>
        public Dictionary<string, int> danceTypeLevels = new Dictionary<string, int> { { "Ballet", 0 } };
        /// <summary>
        /// Keyed by dance type name; each list holds move indices without duplicates, kept so by
        /// SetRecordMovesByDance.
        /// </summary>
        public Dictionary<string, List<int>> recordMoves = new Dictionary<string, List<int>>();
        /// <summary>
        /// Stored as the DanceType name; a name that no longer parses reads back as DanceType.None.
        /// </summary>
        public string curSelectDanceType = "Ballet";
        public string lastShowDanceType = "Ballet";
        public int lastGradesLevel = 0;
        public int lastShowLevel = 0;
        public int danceStudioBest = 0;
        public bool danceStudioFirstGuide = false;

        public string countryName = string.Empty;
        public string countryIconName = string.Empty;
        public bool firstChooseCountry = true;
        public bool firstContest = true;
        public bool mapEnterContest = false;
        public bool enterChallenge = false;
        public bool canChallenge = false;
        public bool isDanceChallengeShowed = false;
        public bool waitTimeForDanceChallenge = false;
        public bool update3NewUser = false;
        public bool missionToHiphopContest = false;
        public bool hasRotatedInDress = false;
        public int storyMissionRecord = -1;
        public int storyTaskRecord = 0;

        /// <summary>
        /// Ticks of a DateTime; 0 reads back as DateTime.MinValue until first set.
        /// </summary>
        public long rankTime = 0;
        public long specialOfferTime = 0;
        public long danceChallengeTime = 0;

        public List<string> recordUsedItemsList = new List<string>();
        public List<string> flowDuSelectItems = new List<string>();
        public List<string> effectShowedNewSemesterList = new List<string>();
        public List<string> hasShowedNewAfterUnlockedList = new List<string>();
        public List<int> makeupSemesterList = new List<int>();
        public List<int> hairsalonSemesterList = new List<int>();
        public List<DailyRewardItemData> dailyRewardItemList = new List<DailyRewardItemData>();
        public List<string> dailyRewardDuMuList = new List<string>();

        /// <summary>
        /// Free-form keyed values; an int and a bool may share a key because they live in separate
        /// dictionaries.
        /// </summary>
        public Dictionary<string, int> intValues = new Dictionary<string, int>();
        public Dictionary<string, bool> boolValues = new Dictionary<string, bool>();

        public GameRecordStateData()
        {
            // Runs for every new instance, so both lists start as 1, 2, ... m_MaxCourse; with
            // m_MaxCourse below 1 they start empty.
            for (int i = 1; i <= GameGlobalData.m_MaxCourse; i++)
            {
                makeupSemesterList.Add(i);
                hairsalonSemesterList.Add(i);
            }
        }

        public string GetStateName()
        {
            return "GameRecordState";
        }

        public string ToLogString()
        {
            return string.Format("[GameRecordState FlowStep: {0} Semester: {1} XP: {2}]", flowStep, curSemester, curSemesterPoint);
        }
    }
}
