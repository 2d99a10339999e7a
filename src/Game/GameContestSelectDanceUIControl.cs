/*
 * Adapts the dance selection UI to the contest scene by choosing which slot and skill-list prefabs
 * to instantiate. InitSkillItems records the dance type first. Init then builds the prefabs for
 * that type before the base class fills the items. Challenge uses its own prefabs, parents and
 * item factory.
 */
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class GameContestSelectDanceUIControl : GameDanceSelectDanceUIControl
    {
        [SerializeField] private Transform m_SoltsParent;
        [SerializeField] private Transform m_DanceIconParent;
        [SerializeField] private Transform m_DanceIconParent_Challenge;


        /// <summary>
        /// This empty override keeps the base Start from running, so nothing is built until Init or
        /// InitSkillItems is called.
        /// </summary>
        protected override void Start()
        {
        }

        public override void Init()
        {
            InitSkillSelectItem();
        }
        

        public override void InitSkillSelectItem()
        {
            // Outside the contest scene no prefabs are created here, and the fields keep whatever
            // they held before base.InitSkillSelectItem runs.
            if (globalData.CurSceneID == TallenorSceneID.Contest)
            {
                if (curDanceType == DanceType.Challenge)
                {
                    m_SelectSkillTrans = TallenorLoad.Instantiate("New/Image_SelectSkillsBG_Challenge", m_SoltsParent, TallenorLoad.TransStayOption.Local);
                    m_SkillsTrans = TallenorLoad.Instantiate("New/Image_SkillsListBG_Challenge", m_DanceIconParent_Challenge, TallenorLoad.TransStayOption.Local);
                }
                else
                {
                    m_SelectSkillTrans = TallenorLoad.Instantiate("New/Image_SelectSkillsBG", m_SoltsParent, TallenorLoad.TransStayOption.Local);
                    m_SkillsTrans = TallenorLoad.Instantiate("New/Image_SkillsListBG", m_DanceIconParent, TallenorLoad.TransStayOption.Local);
                }
                // The show button, scroll and mask are taken from the newly created prefabs before
                // the base call.
                m_ShowSkillBtn = m_SelectSkillTrans.GetComponent<GameSkillSelectControl>().ShowSkillBtn;
                m_SkillItemScroll = m_SkillsTrans.GetComponent<GameSkillListControl>().SkillItemScroll;
                m_Mask = m_SkillsTrans.GetComponent<GameSkillListControl>().Mask;
            }
            base.InitSkillSelectItem();
        }

        public override void InitSkillItems(DanceType pType = DanceType.Ballet, int pInitCount = 1000, bool pInitLock = true)
        {
            // curDanceType must be set before Init, since InitSkillSelectItem and CreateSkillItem
            // both branch on it.
            curDanceType = pType;
            Init();
            base.InitSkillItems(pType, pInitCount, pInitLock);
        }


        protected override GameDanceSkillListItemButton CreateSkillItem(GameSkillsData skillData)
        {
            if (curDanceType == DanceType.Challenge)
            {
                // Challenge items are created through CreateChallenge under the scroll's grid
                // group instead of through the base factory.
                return GameDanceSkillListItemButton.CreateChallenge(this, skillData, m_SkillItemScroll.GridGroup.transform);
            }
            return base.CreateSkillItem(skillData);
        }


    }
}
