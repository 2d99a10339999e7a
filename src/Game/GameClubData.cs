/*
 * Holds the fixed club-scene data and per-character lookups: camera and character placements,
 * animation entries, the eight outfits with their lock types, and per-character resource paths,
 * dialogue picks, button counts and star values. The outfit table is built once in the constructor
 * and handed out by id, so every caller gets the same GameClubDressItemData instance for a given
 * id. The only changing state is the dance index. GetPlayerActionAnimationData advances it and
 * GetActionAnimationData only reads it, so the player call must come first for player and NPC to
 * dance the same variation.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameClubData
    {
        /// <summary>
        /// Keyed by outfit id and filled only by InitClubDressData.
        /// </summary>
        Dictionary<ClubDressItemID, GameClubDressItemData> m_ClubDressItemDatas;

        /// <summary>
        /// Camera, player and NPC positions, plus Euler angles in degrees, used while a dress is
        /// being chosen.
        /// </summary>
        public static Vector3 Club_Camera_Dress_Pos = new Vector3(0.19f, 0.97f, 2.98f);
        public static Vector3 Club_Camera_Dress_EulerAngles = new Vector3(5, 180, 0);
        public static Vector3 Club_Player_Dress_Pos = new Vector3(1.1f, 0f, 0);
        public static Vector3 Club_Player_Dress_EulerAngles = new Vector3(0, -20f, 0);
        public static Vector3 Club_NPC_Dress_Pos = new Vector3(-2.4f, 0, 0);
        public static Vector3 Club_NPC_Dress_EulerAngles = Vector3.zero;

        /// <summary>
        /// Layout for the club actions: player and NPC are mirrored, at +0.45 and -0.45 on x with
        /// -45 and +45 degrees of yaw, and the camera sits slightly closer than in the dress
        /// layout.
        /// </summary>
        public static Vector3 Club_Camera_Pos = new Vector3(0f, 0.97f, 2.69f);
        public static Vector3 Club_Camera_EulerAngles = new Vector3(5, 180, 0);
        public static Vector3 Club_Player_Pos = new Vector3(0.45f, 0f, 0);
        public static Vector3 Club_Player_EulerAngles = new Vector3(0, -45f, 0);
        public static Vector3 Club_NPC_Pos = new Vector3(-0.45f, 0, 0);
        public static Vector3 Club_NPC_EulerAngles = new Vector3(0, 45f, 0);

        /////////////////////////////////////////////////////////////////
        //動畫數據
        /////////////////////////////////////////////////////////////////
        public static CCAnimationData Club_Player_Standby = new CCAnimationData("nightclub_standby", string.Empty);
        public static CCAnimationData Club_Player_Flirt = new CCAnimationData("nightclub_flirt", string.Empty);
        public static CCAnimationData Club_Player_Cheers = new CCAnimationData("nightclub_cheers", string.Empty);
        /// <summary>
        /// The second argument is a sound-effect path; it is set only for the player selfie and
        /// left empty in every other entry.
        /// </summary>
        public static CCAnimationData Club_Player_Selfie = new CCAnimationData("nightclub_selfie", "sound_effect/player@nightclub_selfie");
        public static CCAnimationData Club_Player_Dialogue = new CCAnimationData("nightclub_dialogue", string.Empty);
        public static CCAnimationData Club_Player_Dance_01 = new CCAnimationData("nightclub_dance_a", string.Empty);
        public static CCAnimationData Club_Player_Dance_02 = new CCAnimationData("nightclub_dance_b", string.Empty);

        public static CCAnimationData Club_Sam_Standby = new CCAnimationData("nightclub_standby", string.Empty);
        public static CCAnimationData Club_Sam_Flirt = new CCAnimationData("nightclub_flirt", string.Empty);
        public static CCAnimationData Club_Sam_Cheers = new CCAnimationData("nightclub_cheers", string.Empty);
        public static CCAnimationData Club_Sam_Selfie = new CCAnimationData("nightclub_selfie", string.Empty);
        public static CCAnimationData Club_Sam_Dialogue = new CCAnimationData("nightclub_dialogue", string.Empty);
        public static CCAnimationData Club_Sam_Dance_01 = new CCAnimationData("nightclub_dance_a", string.Empty);
        public static CCAnimationData Club_Sam_Dance_02 = new CCAnimationData("nightclub_dance_b", string.Empty);

        public static CCAnimationData Club_Parker_Standby = new CCAnimationData("nightclub_standby", string.Empty);
        public static CCAnimationData Club_Parker_Flirt = new CCAnimationData("nightclub_flirt", string.Empty);
        public static CCAnimationData Club_Parker_Cheers = new CCAnimationData("nightclub_cheers", string.Empty);
        public static CCAnimationData Club_Parker_Selfie = new CCAnimationData("nightclub_selfie", string.Empty);
        public static CCAnimationData Club_Parker_Dialogue = new CCAnimationData("nightclub_dialogue", string.Empty);
        public static CCAnimationData Club_Parker_Dance_01 = new CCAnimationData("nightclub_dance_a", string.Empty);
        public static CCAnimationData Club_Parker_Dance_02 = new CCAnimationData("nightclub_dance_b", string.Empty);

        /// <summary>
        /// Brittany has no flirt entry. GetActionAnimationData falls back to its default for that
        /// case, and GetActionButtonCount gives her four buttons rather than five.
        /// </summary>
        public static CCAnimationData Club_Brittany_Standby = new CCAnimationData("nightclub_standby", string.Empty);
        public static CCAnimationData Club_Brittany_Cheers = new CCAnimationData("nightclub_cheers", string.Empty);
        public static CCAnimationData Club_Brittany_Selfie = new CCAnimationData("nightclub_selfie", string.Empty);
        public static CCAnimationData Club_Brittany_Dialogue = new CCAnimationData("nightclub_dialogue", string.Empty);
        public static CCAnimationData Club_Brittany_Dance_01 = new CCAnimationData("nightclub_dance_a", string.Empty);
        public static CCAnimationData Club_Brittany_Dance_02 = new CCAnimationData("nightclub_dance_b", string.Empty);

        /// <summary>
        /// Building the outfit table here means lookups work as soon as the object exists; no
        /// separate init call is needed.
        /// </summary>
        public GameClubData()
        {
            InitClubData();
        }

        void InitClubData()
        {
            InitClubDressData();
        }

        /// <summary>
        /// Callers size the action button row from this count; Brittany's is one lower than
        /// everyone else's.
        /// </summary>
        public int GetActionButtonCount(CharacterID id)
        {
            if (id == CharacterID.Brittany)
            {
                return 4;
            }

            return 5;
        }

        void InitClubDressData()
        {
            m_ClubDressItemDatas = new Dictionary<ClubDressItemID, GameClubDressItemData>();

            // One variable is reused for every outfit: each block creates a new object, fills it
            // and adds it under its id before the variable moves on. m_Dress lists the clothing
            // item names worn together, and m_LockType is passed on to the dress button's lock
            // state; outfits 01, 03 and 06 are Non, the other five RV.
            GameClubDressItemData clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_01;
            clubDressData.m_Dress = new List<string>{
                "jazz_top_005_001", "club_bottom_004", "jazz_shoes_003_001"
            };
            clubDressData.m_LockType = TallenorLockType.Non;
            // Dictionary.Add throws ArgumentException on a repeated key, so each block must use a
            // distinct id.
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);

            clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_02;
            clubDressData.m_Dress = new List<string>{
                "club_dress_003", "jazz_shoes_001_001"
            };
            clubDressData.m_LockType = TallenorLockType.RV;
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);

            clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_03;
            clubDressData.m_Dress = new List<string>{
                "hiphop_top_009_001", "club_bottom_005", "jazz_shoes_004_001"
            };
            clubDressData.m_LockType = TallenorLockType.Non;
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);

            clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_04;
            clubDressData.m_Dress = new List<string>{
                "club_top_001", "club_bottom_001", "club_shoes_002"
            };
            clubDressData.m_LockType = TallenorLockType.RV;
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);

            clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_05;
            clubDressData.m_Dress = new List<string>{
                "club_dress_002", "club_shoes_001"
            };
            clubDressData.m_LockType = TallenorLockType.RV;
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);

            clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_06;
            clubDressData.m_Dress = new List<string>{
                "latin_top_004_001", "club_bottom_003", "latin_shoes_012_001"
            };
            clubDressData.m_LockType = TallenorLockType.Non;
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);

            clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_07;
            clubDressData.m_Dress = new List<string>{
                "club_top_002", "club_bottom_002", "jazz_shoes_002_001"
            };
            clubDressData.m_LockType = TallenorLockType.RV;
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);

            clubDressData = new GameClubDressItemData();
            clubDressData.id = ClubDressItemID.ClubDressItem_08;
            // Outfits 05 and 08 share the same shoes, so one item name may appear in more than one
            // outfit.
            clubDressData.m_Dress = new List<string>{
                "club_dress_001", "club_shoes_001"
            };
            clubDressData.m_LockType = TallenorLockType.RV;
            m_ClubDressItemDatas.Add(clubDressData.id, clubDressData);
        }

        public GameClubDressItemData GetClubDressItemData(ClubDressItemID id)
        {
            // A missing id is logged, but the indexer below still throws KeyNotFoundException.
            // Since all eight ids are added in the constructor, this only happens for ids outside
            // ClubDressItem_01 to _08.
            if (!m_ClubDressItemDatas.ContainsKey(id))
            {
                UnityEngine.Debug.LogError("!!!!!! Data Error !!!!!"); ;
            }
            return m_ClubDressItemDatas[id];
        }

        public string GetGoblet(CharacterID id)
        {
            // Brittany's path doubles as the default, so any id other than Parker or Sam gets her
            // goblet; Parker and Sam share one.
            string path = "goblet/brittany@nightclub_cheers_prop";
            switch(id)
            {
                case CharacterID.Brittany:
                    path = "goblet/brittany@nightclub_cheers_prop";
                    break;
                case CharacterID.Parker:
                case CharacterID.Sam:
                    path = "goblet/boy@nightclub_cheers_prop";
                    break;
            }

            return path;
        }

        public string GetAnimatorController(CharacterID id)
        {
            // Same pattern as GetGoblet: Brittany's controller is the fallback for any id not
            // listed.
            string path = "club_brittany_animator";
            switch (id) 
            {
                case CharacterID.Brittany:
                    path = "club_brittany_animator";
                    break;
                case CharacterID.Parker:
                    path = "club_parker_animator";
                    break;
                case CharacterID.Sam:
                    path = "club_sam_animator";
                    break;
            }

            return path;
        }

        public DialogueID GetClubDialogueID(CharacterID id)
        {
            // Each of the three characters has three dialogue ids, and one is picked at random;
            // the int Random.Range excludes the top, so n is 0, 1 or 2. Any other id leaves the
            // list empty, Random.Range(0, 0) returns 0, and the indexer throws
            // ArgumentOutOfRangeException.
            List<DialogueID> m_DialogueIds = new List<DialogueID>();
            switch (id)
            {
                case CharacterID.Brittany:
                    m_DialogueIds.Add(DialogueID.DialogueID_C7);
                    m_DialogueIds.Add(DialogueID.DialogueID_C8);
                    m_DialogueIds.Add(DialogueID.DialogueID_C9);
                    break;
                case CharacterID.Sam:
                    m_DialogueIds.Add(DialogueID.DialogueID_C1);
                    m_DialogueIds.Add(DialogueID.DialogueID_C2);
                    m_DialogueIds.Add(DialogueID.DialogueID_C3);
                    break;
                case CharacterID.Parker:
                    m_DialogueIds.Add(DialogueID.DialogueID_C4);
                    m_DialogueIds.Add(DialogueID.DialogueID_C5);
                    m_DialogueIds.Add(DialogueID.DialogueID_C6);
                    break;
            }

            int n = UnityEngine.Random.Range(0, m_DialogueIds.Count);

            return m_DialogueIds[n];
        }
    
        public CCAnimationData GetStandbyAnimationData(CharacterID id)
        {
            // Brittany's standby entry is the fallback for ids not listed.
            CCAnimationData timestamp = Club_Brittany_Standby;

            switch (id)
            {
                case CharacterID.Brittany:
                    timestamp = Club_Brittany_Standby;
                    break;
                case CharacterID.Sam:
                    timestamp = Club_Sam_Standby;
                    break;
                case CharacterID.Parker:
                    timestamp = Club_Parker_Standby;
                    break;
            }
            return timestamp;
        }

        public CCAnimationData GetPlayerActionAnimationData(ClubActionStatus actionStatus)
        {
            // Statuses not listed below keep the dialogue entry.
            CCAnimationData timestamp = Club_Player_Dialogue;

            switch (actionStatus)
            {
                case ClubActionStatus.Action_Dance:
                    // The index alternates between 0 and 1. Starting from 0, the first dance moves
                    // it to 1 and gives Dance_02, the next wraps it to 0 and gives Dance_01, and
                    // so on.
                    m_DanceIndex++;
                    if (m_DanceIndex >= 2)
                    {
                        m_DanceIndex = 0;
                    }
                    if (m_DanceIndex == 0)
                    {
                        timestamp = Club_Player_Dance_01;
                    }
                    else
                    {
                        timestamp = Club_Player_Dance_02;
                    }
                    break;
                case ClubActionStatus.Action_Drink:
                    timestamp = Club_Player_Cheers;
                    break;
                case ClubActionStatus.Action_Flirt:
                    timestamp = Club_Player_Flirt;
                    break;
                case ClubActionStatus.Action_Pose:
                    timestamp = Club_Player_Selfie;
                    break;
                case ClubActionStatus.Action_Talk:
                    timestamp = Club_Player_Dialogue;
                    break;
            }
            return timestamp;
        }

        /// <summary>
        /// Shared by the two action lookups: only GetPlayerActionAnimationData writes it, and
        /// GetActionAnimationData reads it so the NPC follows the player's last dance variation.
        /// </summary>
        int m_DanceIndex = 0;

        public CCAnimationData GetActionAnimationData(CharacterID id, ClubActionStatus actionStatus)
        {
            // Sam's dialogue is the starting value, so any case the switches below don't cover
            // returns it, for example Brittany with Action_Flirt.
            CCAnimationData timestamp = Club_Sam_Dialogue;

            switch (id)
            {
                case CharacterID.Sam:
                    switch (actionStatus)
                    {
                        case ClubActionStatus.Action_Dance:
                            // Reads the index without changing it. Called before any player dance,
                            // it is still 0 and gives Dance_01, while the player's first dance
                            // gives Dance_02.
                            if (m_DanceIndex == 0)
                            {
                                timestamp = Club_Sam_Dance_01;
                            }
                            else
                            {
                                timestamp = Club_Sam_Dance_02;
                            }
                            break;
                        case ClubActionStatus.Action_Drink:
                            timestamp = Club_Sam_Cheers;
                            break;
                        case ClubActionStatus.Action_Flirt:
                            timestamp = Club_Sam_Flirt;
                            break;
                        case ClubActionStatus.Action_Pose:
                            timestamp = Club_Sam_Selfie;
                            break;
                        case ClubActionStatus.Action_Talk:
                            timestamp = Club_Sam_Dialogue;
                            break;
                    }
                    break;
                case CharacterID.Parker:
                    switch (actionStatus)
                    {
                        case ClubActionStatus.Action_Dance:
                            if (m_DanceIndex == 0)
                            {
                                timestamp = Club_Parker_Dance_01;
                            }
                            else
                            {
                                timestamp = Club_Parker_Dance_02;
                            }
                            break;
                        case ClubActionStatus.Action_Drink:
                            timestamp = Club_Parker_Cheers;
                            break;
                        case ClubActionStatus.Action_Flirt:
                            timestamp = Club_Parker_Flirt;
                            break;
                        case ClubActionStatus.Action_Pose:
                            timestamp = Club_Parker_Selfie;
                            break;
                        case ClubActionStatus.Action_Talk:
                            timestamp = Club_Parker_Dialogue;
                            break;
                    }
                    break;
                // Every id other than Sam and Parker, Brittany included, takes this branch.
                default:
                    switch (actionStatus)
                    {
                        case ClubActionStatus.Action_Dance:
                            if (m_DanceIndex == 0)
                            {
                                timestamp = Club_Brittany_Dance_01;
                            }
                            else
                            {
                                timestamp = Club_Brittany_Dance_02;
                            }
                            break;
                        case ClubActionStatus.Action_Drink:
                            timestamp = Club_Brittany_Cheers;
                            break;
                        case ClubActionStatus.Action_Pose:
                            timestamp = Club_Brittany_Selfie;
                            break;
                        case ClubActionStatus.Action_Talk:
                            timestamp = Club_Brittany_Dialogue;
                            break;
                    }
                    break;
            }
            return timestamp;
        }

        public int GetStarValue(CharacterID id)
        {
            int n = 20;
            if (id == CharacterID.Brittany)
            {
                n = 25;
            }

            return n;
        }
    }
}
