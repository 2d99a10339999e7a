/*
 * Exposes the skill list's scroll control and mask object that are assigned in the inspector.
 * SkillItemScroll is protected, so subclasses can also reach it directly.
 */
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class GameSkillListControl : MonoBehaviour
    {
        [SerializeField]
        protected TallenorScrollControl m_SkillItemScroll;

        [SerializeField]
        private GameObject m_Mask;

        public TallenorScrollControl SkillItemScroll
        {
            get
            {
                return m_SkillItemScroll;
            }
        }

        public GameObject Mask
        {
            get
            {
                return m_Mask;
            }
        }

        private void Start()
        {

        }

        private void Update()
        {
            
        }
    }
}
