/*
 * Runs the nightclub scene. The player first dresses with items from the club dress UI, and the
 * finishing button then walks the player and the NPC into place and plays a dialogue. After the
 * dialogue, paired action animations play from the action buttons. Each click on an action button
 * fills it step by step, and a full button sends stars to the bar and is swapped for another. The
 * player's outfit is recorded in initCharacter and restored in cleanCharacter. Props and the dress
 * particle are shared fields that both the action flow and cleanup destroy. XP for finishing the
 * scene doubles when m_ClubSceneUseRV has been set.
 */
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameClubSceneManage : GameGenericSceneBase
    {
        private GameCharacterControl m_NPCControl;

        private GameCharacterControl m_PlayerControl;

        private CharacterID m_NPCCharacterID;

        private GameClubUIControl m_ClubUIControl;

        /// <summary>
        /// Action chosen by the last click; ShowActionAni reads it to pick animations and props.
        /// </summary>
        private ClubActionStatus m_CurActionStatus;

        private GameObject dressParticle;

        /// <summary>
        /// Outfit ids captured at scene entry, used to put the player's outfit back on exit.
        /// </summary>
        private List<string> m_RecordPlayerDresses;

        private GameClubActionButton m_CurClickButton;

        [SerializeField]
        private Text m_GodTxt;

        protected override void Start()
        {
            // The NPC id is read before base.Start so it is already set if the base startup
            // reaches initUI or initCharacter, which both use it.
            m_NPCCharacterID = gameGlobalData.m_CurClubCharacterID;
            base.Start();
        }

        [Inject]
        public GameClubData clubData { get; set; }

        [Inject]
        public GameClubItemBtnClickSignal clubItemBtnClickSignal { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            clubItemBtnClickSignal.AddListener(OnClubDressItemBtnClick);
        }

        protected override void RemoveListeners()
        {
            clubItemBtnClickSignal.RemoveListener(OnClubDressItemBtnClick);
            base.RemoveListeners();
        }

        private void OnClubDressItemBtnClick(GameClubDressItemData itemData)
        {
            // The new item goes on and then tights, suit tights, bracelets and gloves are hidden.
            // cleanCharacter makes them visible again.
            m_CurRole.Dress.AddDressItem(itemData.m_Dress);
            m_CurRole.Dress.SetDressItemsActiveByCategory("tights", false);
            m_CurRole.Dress.SetDressItemsActiveByCategory("suittight", false);
            m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Bracelet, false);
            m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Gloves, false);
            StartCoroutine(gameGlobalData.AddCloth(m_CurRole));
            // Only one dress particle exists at a time; a new click replaces the previous one
            // instead of stacking effects.
            if (dressParticle != null)
            {
                Destroy(dressParticle);
                dressParticle = null;
            }
            dressParticle = TallenorLoad.Instantiate("DressParticlesystem", m_CurRole.transform, TallenorLoad.TransStayOption.Local);
            dressParticle.GetComponent<ParticleSystem>().Play();
        }

        protected override void initUI()
        {
            base.initUI();
               
            // The RV flag is reset on each entry, so double XP only applies if something sets it
            // during this visit.
            gameGlobalData.m_ClubSceneUseRV = false;
            // Requires a GameClubUIControl in the scene; a missing one makes the Init call below
            // fail.
            m_ClubUIControl = FindObjectOfType<GameClubUIControl>();
            m_ClubUIControl.Init(m_NPCCharacterID);
        }

        protected override void initCharacter()
        {
            base.initCharacter();
            m_CurRole.gameObject.SetActive(true);
            // Recorded before any club item is added, so the restore in cleanCharacter brings back
            // the pre-scene outfit.
            m_RecordPlayerDresses = m_CurRole.Dress.GetAllDressIds();
            // Switched off for the whole scene and switched back on in cleanCharacter.
            m_CurRole.IsDressRecordActive = false;
            m_PlayerControl = gameGlobalData.getRoleEntity(CharacterID.Player, false);
            m_PlayerControl.Animation.SetAnimatorController("club_player_animator");
            m_PlayerControl.Animation.SetCrossEnable(true);
            m_PlayerControl.Animation.Play("TalkStandby");
            m_PlayerControl.transform.localPosition = GameClubData.Club_Player_Dress_Pos;
            m_PlayerControl.transform.localEulerAngles = GameClubData.Club_Player_Dress_EulerAngles;

            // Both characters start at their dressing-pose spots, and the camera is set to match.
            // ShowTalk later moves all three to the talking spots.
            m_NPCControl = gameGlobalData.getRoleEntity(m_NPCCharacterID, true);
            m_NPCControl.Animation.SetAnimatorController(clubData.GetAnimatorController(m_NPCCharacterID));
            m_NPCControl.Animation.SetCrossEnable(true);
            m_NPCControl.Animation.Play("TalkStandby");
            m_NPCControl.transform.localPosition = GameClubData.Club_NPC_Dress_Pos;
            m_NPCControl.transform.localEulerAngles = GameClubData.Club_NPC_Dress_EulerAngles;

            TallenorMainController.MainCamera.transform.localPosition = GameClubData.Club_Camera_Dress_Pos;
            TallenorMainController.MainCamera.transform.localEulerAngles = GameClubData.Club_Camera_Dress_EulerAngles;
        }

        protected override void cleanCharacter()
        {
            base.cleanCharacter();
            // The recorded outfit is re-added, and then the categories and layers hidden during
            // dressing are shown again. This mirrors OnClubDressItemBtnClick.
            m_CurRole.Dress.AddDressItem(m_RecordPlayerDresses);
            m_CurRole.Dress.SetDressItemsActiveByCategory("tights", true);
            m_CurRole.Dress.SetDressItemsActiveByCategory("suittight", true);
            m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Bracelet, true);
            m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Gloves, true);
            m_CurRole.IsDressRecordActive = true;
            if (dressParticle != null)
            {
                Destroy(dressParticle);
                dressParticle = null;
            }
            // Props may still exist if the scene ends during an action animation, so each one is
            // destroyed here as well.
            if (phone != null)
            {
                Destroy(phone);
                phone = null;
            }
            if (goblet_npc != null)
            {
                Destroy(goblet_npc);
                goblet_npc = null;
            }
            if (goblet_player != null)
            {
                Destroy(goblet_player);
                goblet_player = null;
            }
        }

        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();
        }

        protected override void OnSceneStart()
        {
            base.OnSceneStart();
            m_ClubUIControl.ShowClubDressUI();
            
        }

        [Inject]
        public GameDialogueControl dialogueControl { get; set; }

        /// <summary>
        /// Touch is off while the camera tweens and the characters walk. The player's walk is
        /// started without waiting, and only the NPC's walk is awaited, so touch comes back once
        /// the NPC arrives. After the dialogue, both characters turn to zero rotation over 2.5
        /// seconds before crossfading is switched off.
        /// </summary>
        IEnumerator ShowTalk()
        {
            yield return StartCoroutine(m_ClubUIControl.HideClubDressUI());
            TallenorMainController.Instance.TouchEnable = false;
            LeanTween.moveLocal(TallenorMainController.MainCamera.gameObject, GameClubData.Club_Camera_Pos, 0.3f);
            StartCoroutine(Walk(m_PlayerControl, GameClubData.Club_Player_Pos, GameClubData.Club_Player_EulerAngles));
            yield return StartCoroutine(Walk(m_NPCControl, GameClubData.Club_NPC_Pos, GameClubData.Club_NPC_EulerAngles));
            TallenorMainController.Instance.TouchEnable = true;
            yield return StartCoroutine(dialogueControl.ShowDialogueNormal(clubData.GetClubDialogueID(m_NPCCharacterID)));
            m_ClubUIControl.ShowActionBtns();
            m_PlayerControl.PlayClubStandby();
            m_NPCControl.PlayClubStandby();

            LeanTween.rotateLocal(m_PlayerControl.gameObject, Vector3.zero, 2.5f);
            LeanTween.rotateLocal(m_NPCControl.gameObject, Vector3.zero, 2.5f);
            yield return new WaitForSeconds(2.5f);
            m_PlayerControl.Animation.SetCrossEnable(false);
            m_NPCControl.Animation.SetCrossEnable(false);
        }

        IEnumerator Walk(GameCharacterControl character, Vector3 endPos,Vector3 eulerAngles, bool destory = false)
        {
            // Walk duration scales with distance at 1.42 seconds per unit, so 5 units takes 7.1
            // seconds.
            float time = Vector3.Distance(character.transform.position, endPos) * 1.42f;
            // Zero distance skips the walk animation and only pauses 0.1 seconds.
            if(time != 0)
            {
                yield return StartCoroutine(character.Walk(endPos, time));
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
            }
         
            // When destory is true the character is removed on arrival and the final turn is
            // skipped.
            if (destory)
            {
                Destroy(character.gameObject);
            }
            else
            {
                LeanTween.rotateLocal(character.gameObject, eulerAngles, 0.3f);
                yield return new WaitForSeconds(0.3f);
            }
        }

        protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
        {
            switch (pButtonName)
            {
                case "KeepOn":
                    // The label always shows the opposite of the current m_KeepOn state.
                    if (m_KeepOn)
                    {
                        m_KeepOn = false;
                        m_GodTxt.text = "Keep On";
                    }
                    else
                    {
                        m_KeepOn = true;
                        m_GodTxt.text = "Keep Off";
                    }
                    break;
                case "Club_Dance":
                    // Every Club_* case casts the button, so buttons with these names must be
                    // GameClubActionButton instances.
                    m_CurClickButton = (GameClubActionButton)button;
                    m_CurActionStatus = ClubActionStatus.Action_Dance;
                    StartCoroutine(ShowActionAni());
                    break;
                case "Club_Talk":
                    m_CurClickButton = (GameClubActionButton)button;
                    m_CurActionStatus = ClubActionStatus.Action_Talk;
                    StartCoroutine(ShowActionAni());
                    break;
                case "Club_Drink":
                    m_CurClickButton = (GameClubActionButton)button;
                    m_CurActionStatus = ClubActionStatus.Action_Drink;
                    StartCoroutine(ShowActionAni());
                    break;
                case "Club_Flirt":
                    m_CurClickButton = (GameClubActionButton)button;
                    m_CurActionStatus = ClubActionStatus.Action_Flirt;
                    StartCoroutine(ShowActionAni());
                    break;
                case "Club_Pose":
                    m_CurClickButton = (GameClubActionButton)button;
                    m_CurActionStatus = ClubActionStatus.Action_Pose;
                    StartCoroutine(ShowActionAni());
                    break;
                case "ClubDressDone":
                    StartCoroutine(ShowTalk());
                    break;
                default:
                    base.OnButtonClickWithButtonName(button, pButtonName);
                    break;
            }
        }

        /// <summary>
        /// True while a paired action animation plays. It blocks new actions, and ShowButtonAction
        /// waits for it to clear.
        /// </summary>
        private bool m_ShowAction = false;

        private GameObject phone;

        private GameObject goblet_player;

        private GameObject goblet_npc;

        private GameClubActionButton m_CurShowActionButton;

        [SerializeField]
        private GameObject m_StarBar;

        /// <summary>
        /// When true, clicking the button whose action is already playing adds another fill step
        /// instead of being ignored.
        /// </summary>
        private bool m_KeepOn = true;

        IEnumerator ShowActionAni()
        {
            // Clicks on a different button while an action plays fall through both branches and
            // are ignored.
            if(m_ShowAction == false)
            {
                // The fill effect starts in parallel, so the button's progress begins while the
                // animation runs.
                StartCoroutine(ShowButtonAction(m_CurClickButton));
                m_ShowAction = true;
                m_CurShowActionButton = m_CurClickButton;
                CCAnimationData tPlayerAnimationData = clubData.GetPlayerActionAnimationData(m_CurActionStatus);
                CCAnimationData tNPCAnimationData = clubData.GetActionAnimationData(m_NPCCharacterID, m_CurActionStatus);
                float playerTime = m_PlayerControl.Animation.GetAnimatinClipLength(tPlayerAnimationData);
                float npcTime = m_NPCControl.Animation.GetAnimatinClipLength(tNPCAnimationData);
                // Both characters are held for the longer clip, for example player 2.0 s and NPC
                // 3.5 s gives 3.5 s before the buttons re-enable.
                float time = Mathf.Max(playerTime, npcTime);
                StartCoroutine(m_PlayerControl.PlayClubActionAni(tPlayerAnimationData));
                StartCoroutine(m_NPCControl.PlayClubActionAni(tNPCAnimationData));
                switch (m_CurActionStatus)
                {
                    case ClubActionStatus.Action_Pose:
                        // Only Pose and Drink spawn props. Each prop is parented to its character
                        // so it follows the animation, and it is destroyed once the wait ends.
                        phone = TallenorLoad.Instantiate("prop@nightclub_selfie", m_PlayerControl.transform, TallenorLoad.TransStayOption.Local);
                        phone.GetComponent<Animator>().Play("nightclub_selfie");
                        break;
                    case ClubActionStatus.Action_Drink:

                        goblet_player = TallenorLoad.Instantiate("goblet/player@nightclub_cheers_prop", m_PlayerControl.transform, TallenorLoad.TransStayOption.Local);
                        goblet_player.GetComponent<Animator>().Play("nightclub_cheers_prop");

                        goblet_npc = TallenorLoad.Instantiate(clubData.GetGoblet(m_NPCCharacterID), m_NPCControl.transform, TallenorLoad.TransStayOption.Local);
                        goblet_npc.GetComponent<Animator>().Play("nightclub_cheers_prop");
                        break;
                    default:
                        break;
                }
                // Only the playing button stays enabled among the visible slots until the
                // animation ends.
                m_ClubUIControl.SetActionBtnStatus(m_CurShowActionButton);
                Debug.LogError("~~~~~~~~~~~~~ : ");
                yield return new WaitForSeconds(time);
                m_ClubUIControl.SetActionBtnEnable();
                switch (m_CurActionStatus)
                {
                    case ClubActionStatus.Action_Pose:
                        if (phone != null)
                        {
                            Destroy(phone);
                            phone = null;
                        }
                        break;
                    case ClubActionStatus.Action_Drink:
                        if (goblet_npc != null)
                        {
                            Destroy(goblet_npc);
                            goblet_npc = null;
                        }
                        if (goblet_player != null)
                        {
                            Destroy(goblet_player);
                            goblet_player = null;
                        }
                        break;
                    default:
                        break;
                }
                m_ShowAction = false;
            }
            else if (m_KeepOn && m_CurShowActionButton == m_CurClickButton)
            {
                // A repeat click only adds fill; it starts no second animation.
                StartCoroutine(ShowButtonAction(m_CurClickButton));
            }
        }

        IEnumerator ShowButtonAction(GameClubActionButton button)
        {
            yield return StartCoroutine(button.ShowFillEffect());
            // A full button waits until the current animation ends before its reward plays, so the
            // stars and the button swap never overlap an action.
            if (button.IsFillAmount())
            {
                while (m_ShowAction)
                {
                    yield return new WaitForEndOfFrame();
                }
                TallenorMainController.Instance.TouchEnable = false;
                GameGenerateStarView starView = FindObjectOfType<GameGenerateStarView>();
                if (starView != null)
                {
                    // Five stars fly from the button's position, carrying the per-NPC value from
                    // clubData. The star step is skipped when no GameGenerateStarView exists, but
                    // the button is still hidden.
                    yield return StartCoroutine(starView.ShowStarFlyWithPos(5, clubData.GetStarValue(m_NPCCharacterID), button.transform.position));
                }
                // Hiding removes the button from the rotation and brings in a replacement (see
                // GameClubUIControl.HideActionBtn).
                m_ClubUIControl.HideActionBtn(button);
                TallenorMainController.Instance.TouchEnable = true;
            }
        }

        protected override IEnumerator ShowSemesterBar(GameSemesterControl semesterControl)
        {
            // The tween starts when this method is called, not when the returned base enumerator
            // is iterated. The star bar moves alongside the semester bar over the same duration.
            LeanTween.moveLocalY(m_StarBar, -90f, semesterControl.m_AniTime);
            return base.ShowSemesterBar(semesterControl);
        }

        protected override IEnumerator HideSemesterBar(GameSemesterControl semesterControl)
        {
            LeanTween.moveLocalY(m_StarBar, -50f, semesterControl.m_AniTime);
            return base.HideSemesterBar(semesterControl);
        }

        public override int GetSceneCompleteXP()
        {
            // With the RV flag set the club XP doubles, for example 40 becomes 80.
            if (gameGlobalData.m_ClubSceneUseRV)
            {
                return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_Club * 2;
            }
            return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_Club;
        }

        protected override void SceneCompleteFinished()
        {
            base.SceneCompleteFinished();
            // All action buttons are scaled to zero after the base completion steps, including any
            // not yet shown.
            m_ClubUIControl.HideAllActionBtn();
        }
    }
}
