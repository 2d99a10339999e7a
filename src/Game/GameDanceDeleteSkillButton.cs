/*
 * Clicking removes the skill from its slot button. If none was assigned in the inspector, the slot
 * button is first looked up among the parents.
 */
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class GameDanceDeleteSkillButton : TallenorUINormalButton
    {
        [SerializeField] private GameDanceSelectSkillItemButton m_SkillItemButton;

        protected override void OnClick()
        {
            if (m_SkillItemButton == null)
            {
                m_SkillItemButton = GetComponentInParent<GameDanceSelectSkillItemButton>();
            }
            m_SkillItemButton.RemoveSkill();
        }
    }
}
