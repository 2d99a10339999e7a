/*
 * Exposes the inspector-assigned show-skill button through the read-only ShowSkillBtn property.
 */
using UnityEngine;

namespace Game
{
    public class GameSkillSelectControl : MonoBehaviour
    {
        [SerializeField]
        private GameDanceShowSkillButton m_ShowSkillBtn;

        public GameDanceShowSkillButton ShowSkillBtn
        {
            get
            {
                return m_ShowSkillBtn;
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
