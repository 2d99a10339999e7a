/*
 * Show-skill button whose two icons are greyed and whose press and click are ignored until the
 * panel enables it through ChangeButtonStatus.
 */
using ZenmeNia;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceShowSkillButton : TallenorUINormalButton
    {
        private bool m_Enable = false;
        [SerializeField]
        private Image[] m_Icon;
        [SerializeField]
        private Material greyMaterial;

        /// <summary>
        /// Uses the first two icons only; a null material returns them to Unity's default UI look.
        /// </summary>
        public void ChangeButtonStatus(bool enable)
        {
            m_Enable = enable;
            if (m_Enable)
            {
                m_Icon[0].material = null;
                m_Icon[1].material = null;
            }
            else
            {
                m_Icon[0].material = greyMaterial;
                m_Icon[1].material = greyMaterial;
            }
        }

        /// <summary>
        /// While disabled, press feedback is suppressed.
        /// </summary>
        protected override void OnButtonPress(bool press)
        {
            if (m_Enable)
            {
                base.OnButtonPress(press);
            }
        }

        /// <summary>
        /// While disabled, the base click never runs.
        /// </summary>
        protected override void OnClick()
        {
            if (m_Enable)
            {
                base.OnClick();
            }
        }
    }
}
