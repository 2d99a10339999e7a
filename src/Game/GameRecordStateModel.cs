/*
 * Wraps GameRecordStateData in typed properties. Each setter writes its field and calls Save, so
 * every assignment is a separate save, and enums and dates are converted to and from the stored
 * names and ticks. Dance class progress is read through the per-dance level map, where a missing
 * dance counts as -1, and GetClassStatus compares a class index with that level. Moves are
 * recorded per dance without duplicates. Two dictionaries hold free keyed int and bool values that
 * default to 0 and false. The course plan and global data are reached through TallenorRoot
 * instances.
 */
using System;
using System.Collections.Generic;
using TabTale;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The player's saved progress. Every setter saves at once; lists handed out are the live
    /// saved lists, so callers that edit them in place save with the next setter or SaveState.
    /// </summary>
    public class GameRecordStateModel : StateModel<GameRecordStateData>
    {
        /// <summary>
        /// Start index of each class level's moves in a dance's move list; level n locks the moves
        /// from entry n up to entry n + 1.
        /// </summary>
        private static readonly Dictionary<DanceType, List<int>> s_LockedMoves = new Dictionary<DanceType, List<int>>
        {
            { DanceType.Ballet, new List<int> { 0, 6, 10, 14, 17, 20 } },
            { DanceType.Hiphop, new List<int> { 0, 5, 8, 11, 14 } },
            { DanceType.Jazz, new List<int> { 0, 5, 8, 10, 12 } },
            { DanceType.Latin, new List<int> { 0, 5, 8, 10, 12 } },
        };

        /// <summary>
        /// Used after editing a handed-out list in place, because such edits call no setter and are
        /// written only with the next Save.
        /// </summary>
        public void SaveState()
        {
            Save();
        }

        #region Flow and semester

        public int FlowStep
        {
            get { return _data.flowStep; }
            set { _data.flowStep = value; Save(); }
        }

        /// <summary>
        /// The first-time flow ends at step 7; skipping the story sets a higher step.
        /// </summary>
        public bool FlowCompleted
        {
            // Step 6 reads false; 7 or 12 read true.
            get { return _data.flowStep >= 7; }
        }

        public int CurSemester
        {
            get { return _data.curSemester; }
            // Semester numbers run across years; CurYearSemester turns this one into a place
            // within its year.
            set { _data.curSemester = value; Save(); }
        }

        /// <summary>
        /// XP gathered in the current semester.
        /// </summary>
        public int CurSemesterPoint
        {
            get { return _data.curSemesterPoint; }
            // Adding XP with += reads and writes this property, so it saves once per addition.
            set { _data.curSemesterPoint = value; Save(); }
        }

        public int CurYear
        {
            get { return _data.curYear; }
            set { _data.curYear = value; Save(); }
        }

        /// <summary>
        /// Semester number inside the current year (1 to 4), or 5 while its course is the year's
        /// final exam.
        /// </summary>
        public int CurYearSemester
        {
            get
            {
                // Looks up the course plan entry for the current semester number, so the
                // final-exam check takes precedence over the year arithmetic below.
                if (TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.GetCourse(_data.curSemester).m_IsFinalExam)
                {
                    return 5;
                }
                GameGlobalData global = TallenorRoot.GetInstance<GameGlobalData>();
                // The year is computed from the overall semester number first and then passed with
                // it to GetSemester.
                return global.GetSemester(_data.curSemester, global.GetYear(_data.curSemester));
            }
        }

        public bool IsNewSemester
        {
            get { return _data.isNewSemester; }
            set { _data.isNewSemester = value; Save(); }
        }

        public bool IsChooseSemesterShowed
        {
            get { return _data.isChooseSemesterShowed; }
            set { _data.isChooseSemesterShowed = value; Save(); }
        }

        public DialogueID CurDialogueID
        {
            // Kept as its int so the save stays plain; the cast back accepts any stored number,
            // whether or not the enum names it.
            get { return (DialogueID)_data.curDialogueID; }
            set { _data.curDialogueID = (int)value; Save(); }
        }

        public int StoryMissionRecord
        {
            get { return _data.storyMissionRecord; }
            set { _data.storyMissionRecord = value; Save(); }
        }

        public int StoryTaskRecord
        {
            get { return _data.storyTaskRecord; }
            set { _data.storyTaskRecord = value; Save(); }
        }

        #endregion

        #region Counters

        public int ContestTickets
        {
            get { return _data.contestTickets; }
            set { _data.contestTickets = value; Save(); }
        }

        public int CharacterFans
        {
            get { return _data.characterFans; }
            set { _data.characterFans = value; Save(); }
        }

        /// <summary>
        /// The player's rank (1 to 50) when the rank list was last shown.
        /// </summary>
        public int CharacterLastIndex
        {
            get { return _data.characterLastIndex; }
            set { _data.characterLastIndex = value; Save(); }
        }

        public int CountryLastIndex
        {
            get { return _data.countryLastIndex; }
            set { _data.countryLastIndex = value; Save(); }
        }

        public int CountryScore
        {
            get { return _data.countryScore; }
            set { _data.countryScore = value; Save(); }
        }

        public int rankChangeStatus
        {
            get { return _data.rankChangeStatus; }
        }

        public int currentStar
        {
            get { return _data.currentStar; }
            // The scene base compares this with maxStar to decide whether the next scene is the
            // Contest.
            set { _data.currentStar = value; Save(); }
        }

        public int maxStar
        {
            get { return _data.maxStar; }
            set { _data.maxStar = value; Save(); }
        }

        public int ShowCompleteTimes
        {
            get { return _data.showCompleteTimes; }
            set { _data.showCompleteTimes = value; Save(); }
        }

        public int RateusShowedTimes
        {
            get { return _data.rateusShowedTimes; }
            set { _data.rateusShowedTimes = value; Save(); }
        }

        public bool rateusEnabled
        {
            get { return _data.rateusEnabled; }
            set { _data.rateusEnabled = value; Save(); }
        }

        public string AppVersion
        {
            get { return _data.appVersion; }
            set { _data.appVersion = value; Save(); }
        }

        public int LastGradesLevel
        {
            get { return _data.lastGradesLevel; }
            set { _data.lastGradesLevel = value; Save(); }
        }

        public int LastShowLevel
        {
            get { return _data.lastShowLevel; }
            set { _data.lastShowLevel = value; Save(); }
        }

        public DanceType LastShowDanceType
        {
            // The name is parsed back on every read; an unparsable name gives DanceType.None.
            get { return ParseDance(_data.lastShowDanceType); }
            // ToString writes the enum member name, which ParseDance reads back.
            set { _data.lastShowDanceType = value.ToString(); Save(); }
        }

        public int DanceStudioBest
        {
            get { return _data.danceStudioBest; }
            set { _data.danceStudioBest = value; Save(); }
        }

        public bool DanceStudioFirstGuide
        {
            get { return _data.danceStudioFirstGuide; }
            set { _data.danceStudioFirstGuide = value; Save(); }
        }

        #endregion

        #region Skill levels

        public int danceBalletLevel
        {
            get { return _data.danceBalletLevel; }
            // This is separate from GetDanceTypeLevel: this field starts at 1, while the
            // class-level map starts Ballet at 0.
            set { _data.danceBalletLevel = value; Save(); }
        }

        public int danceHiphopLevel
        {
            get { return _data.danceHiphopLevel; }
            set { _data.danceHiphopLevel = value; Save(); }
        }

        public int danceJazzLevel
        {
            get { return _data.danceJazzLevel; }
            set { _data.danceJazzLevel = value; Save(); }
        }

        public int danceLatinLevel
        {
            get { return _data.danceLatinLevel; }
            set { _data.danceLatinLevel = value; Save(); }
        }

        public int fitnessLevel
        {
            get { return _data.fitnessLevel; }
            set { _data.fitnessLevel = value; Save(); }
        }

        public float danceBalletProgress
        {
            get { return _data.danceBalletProgress; }
            // Progress is a free float; nothing here clamps it or ties it to the matching level.
            set { _data.danceBalletProgress = value; Save(); }
        }

        public float danceHiphopProgress
        {
            get { return _data.danceHiphopProgress; }
            set { _data.danceHiphopProgress = value; Save(); }
        }

        public float danceJazzProgress
        {
            get { return _data.danceJazzProgress; }
            set { _data.danceJazzProgress = value; Save(); }
        }

        public float danceLatinProgress
        {
            get { return _data.danceLatinProgress; }
            set { _data.danceLatinProgress = value; Save(); }
        }

        public float fitnessProgress
        {
            get { return _data.fitnessProgress; }
            set { _data.fitnessProgress = value; Save(); }
        }

        #endregion

        #region Classes and moves

        public DanceType curSelectDanceType
        {
            get { return ParseDance(_data.curSelectDanceType); }
            // Starts as Ballet in a fresh save, matching the one dance the level map starts with.
            set { _data.curSelectDanceType = value.ToString(); Save(); }
        }

        /// <summary>
        /// The class level the player is at in a dance; -1 while the dance has not been started.
        /// </summary>
        public int GetDanceTypeLevel(DanceType pType)
        {
            int level;
            // Keyed by the enum name, so a renamed DanceType member no longer finds its saved
            // level. Example: a fresh save has only Ballet, so Ballet gives 0 and Jazz gives -1.
            return _data.danceTypeLevels.TryGetValue(pType.ToString(), out level) ? level : -1;
        }

        public void SetDanceTypeLevel(DanceType pType, int pLevel)
        {
            // Adds the dance on first use, which turns it from -1 to the given level.
            _data.danceTypeLevels[pType.ToString()] = pLevel;
            Save();
        }

        /// <summary>
        /// -1 when the dance's first class is locked.
        /// </summary>
        public int GetClassStatus(DanceType pType)
        {
            // Class 0 is the first class, so this is 0 while it is being taken and 1 once the
            // player is past it.
            return GetClassStatus(pType, 0);
        }

        /// <summary>
        /// 1 for a class already passed, 0 for the class being taken, -1 for a locked one. The
        /// dance challenge has one class, open once the challenge has been offered.
        /// </summary>
        public int GetClassStatus(DanceType pType, int pCourseIndex)
        {
            if (pType == DanceType.Challenge)
            {
                // Challenge ignores the level map and the course index entirely.
                return _data.canChallenge ? 0 : -1;
            }
            int level = GetDanceTypeLevel(pType);
            // Example: level 2 gives 1 for classes 0 and 1, 0 for class 2 and -1 for class 3; an
            // unstarted dance at -1 makes every index, 0 included, locked.
            if (pCourseIndex < level)
            {
                return 1;
            }
            return pCourseIndex == level ? 0 : -1;
        }

        public List<int> GetLockedMovesByDance(DanceType pType)
        {
            List<int> moves;
            // Returns a copy so callers can trim or edit it without changing the shared table;
            // Challenge, None or any dance not in the table gets the single entry 0.
            return s_LockedMoves.TryGetValue(pType, out moves) ? new List<int>(moves) : new List<int> { 0 };
        }

        /// <summary>
        /// Indices of the moves of this dance the player has already performed.
        /// </summary>
        public List<int> GetRecordMovesByDance(DanceType pType)
        {
            List<int> moves;
            if (!_data.recordMoves.TryGetValue(pType.ToString(), out moves))
            {
                moves = new List<int>();
                // The empty list is stored before it is returned so later additions land in the
                // save, but creating it does not save by itself.
                _data.recordMoves[pType.ToString()] = moves;
            }
            return moves;
        }

        /// <summary>
        /// Adds newly performed moves to the dance's record.
        /// </summary>
        public void SetRecordMovesByDance(DanceType pType, List<int> pNewMoves)
        {
            // Goes through GetRecordMovesByDance so a dance seen for the first time gets its list
            // created.
            List<int> moves = GetRecordMovesByDance(pType);
            foreach (int move in pNewMoves)
            {
                // Contains keeps each index once, so repeated moves in pNewMoves or ones already
                // recorded are dropped; new ones keep the order of their first appearance.
                if (!moves.Contains(move))
                {
                    moves.Add(move);
                }
            }
            // One save for the whole batch; it also writes a newly created empty list when
            // pNewMoves is empty.
            Save();
        }

        #endregion

        #region Country, contest and challenge

        public string CountryName
        {
            get { return _data.countryName; }
            set { _data.countryName = value; Save(); }
        }

        public string CountryIconName
        {
            get { return _data.countryIconName; }
            set { _data.countryIconName = value; Save(); }
        }

        public bool FirstChooseCountry
        {
            get { return _data.firstChooseCountry; }
            set { _data.firstChooseCountry = value; Save(); }
        }

        public bool FirstContest
        {
            get { return _data.firstContest; }
            set { _data.firstContest = value; Save(); }
        }

        public bool MapEnterContest
        {
            get { return _data.mapEnterContest; }
            set { _data.mapEnterContest = value; Save(); }
        }

        public bool MissionToHiphopContest
        {
            get { return _data.missionToHiphopContest; }
        }

        public bool EnterChallenge
        {
            get { return _data.enterChallenge; }
            set { _data.enterChallenge = value; Save(); }
        }

        public bool CanChallenge
        {
            get { return _data.canChallenge; }
            // GetClassStatus reads this flag for the Challenge class, so setting it opens or locks
            // that class.
            set { _data.canChallenge = value; Save(); }
        }

        public bool IsDanceChallengeShowed
        {
            get { return _data.isDanceChallengeShowed; }
            set { _data.isDanceChallengeShowed = value; Save(); }
        }

        public bool WaitTimeForDanceChallenge
        {
            get { return _data.waitTimeForDanceChallenge; }
            set { _data.waitTimeForDanceChallenge = value; Save(); }
        }

        public bool Update3NewUser
        {
            get { return _data.update3NewUser; }
            set { _data.update3NewUser = value; Save(); }
        }

        public bool HasRotatedInDress
        {
            get { return _data.hasRotatedInDress; }
            set { _data.hasRotatedInDress = value; Save(); }
        }

        public DateTime rankTime
        {
            // Zero ticks, the starting value, read back as DateTime.MinValue, so a never-set time
            // is far in the past.
            get { return new DateTime(_data.rankTime); }
            // Ticks keep the DateTime's value but not its Kind, so a UTC or local time reads back
            // as unspecified.
            set { _data.rankTime = value.Ticks; Save(); }
        }

        public DateTime specialOfferTime
        {
            get { return new DateTime(_data.specialOfferTime); }
            set { _data.specialOfferTime = value.Ticks; Save(); }
        }

        public DateTime DanceChallengeTime
        {
            get { return new DateTime(_data.danceChallengeTime); }
            // Stored the same way as rankTime, so an unset challenge time also reads as
            // DateTime.MinValue.
            set { _data.danceChallengeTime = value.Ticks; Save(); }
        }

        #endregion

        #region Item lists

        public List<string> recordUsedItemsList
        {
            get { return _data.recordUsedItemsList; }
            // The setter swaps in the caller's list object, so later edits to that list are edits
            // to the saved data.
            set { _data.recordUsedItemsList = value; Save(); }
        }

        public List<string> flowDuSelectItems
        {
            get { return _data.flowDuSelectItems; }
        }

        public List<string> EffectShowedNewSemesterList
        {
            get { return _data.effectShowedNewSemesterList; }
        }

        public List<string> hasShowedNewAfterUnlockedList
        {
            get { return _data.hasShowedNewAfterUnlockedList; }
        }

        /// <summary>
        /// Semesters whose new makeup items have not yet been marked "new"; callers take them off
        /// the front.
        /// </summary>
        public List<int> MakeupSemesterList
        {
            // Starts holding every course number from 1 to GameGlobalData.m_MaxCourse, filled by
            // the data's constructor.
            get { return _data.makeupSemesterList; }
        }

        public List<int> HairsalonSemesterList
        {
            get { return _data.hairsalonSemesterList; }
        }

        public List<DailyRewardItemData> dailyRewardItemList
        {
            get { return _data.dailyRewardItemList; }
        }

        /// <summary>
        /// Ids of dress-up and makeup items won as daily rewards.
        /// </summary>
        public List<string> dailyRewardDuMuList
        {
            get { return _data.dailyRewardDuMuList; }
        }

        #endregion

        #region Keyed values

        public bool HasKey(string pKey)
        {
            // True when either map has the key, so it cannot tell an int key from a bool key.
            return _data.intValues.ContainsKey(pKey) || _data.boolValues.ContainsKey(pKey);
        }

        public void SetData(string pKey, int pValue)
        {
            // Overwrites an existing value; the int and bool maps are separate, so SetData(key, 1)
            // and SetData(key, true) both stay.
            _data.intValues[pKey] = pValue;
            Save();
        }

        public void SetData(string pKey, bool pValue)
        {
            _data.boolValues[pKey] = pValue;
            Save();
        }

        /// <summary>
        /// 0 for a key never set.
        /// </summary>
        public int GetInt(string pKey)
        {
            int value;
            // A stored 0 and a missing key read the same; HasKey tells them apart, though it also
            // sees bool keys.
            return _data.intValues.TryGetValue(pKey, out value) ? value : 0;
        }

        public bool GetBool(string pKey)
        {
            bool value;
            // A missing key reads as false, the same as a stored false.
            return _data.boolValues.TryGetValue(pKey, out value) && value;
        }

        public void RemoveIntKey(string pKey)
        {
            // Saves only when the key was present; a bool stored under the same key is left in
            // place.
            if (_data.intValues.Remove(pKey))
            {
                Save();
            }
        }

        #endregion

        private static DanceType ParseDance(string pName)
        {
            DanceType type;
            // Enum.TryParse here is case-sensitive and also accepts numeric strings, which parse
            // even when no member has that number.
            return Enum.TryParse(pName, out type) ? type : DanceType.None;
        }
    }
}
