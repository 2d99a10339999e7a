/*
 * Drag button that changes the shape model of the nail under the dragged icon. Locked or
 * unpurchased items trigger the button state's action and end the drag. Otherwise each move tests
 * the icon anchor against shape colliders and calls SetShape, which carries over the old nail's
 * materials.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class NailShapeButton : NailItemButton
    {
        [SerializeField]
        Image m_Icon;
        [SerializeField]
        Transform m_IconPos;

        protected override void Init()
        {
            base.Init();
            TallenorSprite.SetSprite(m_Icon, m_Data.GetIconPath(), true);
        }

        protected override void OnItemDragStart()
        {
            base.OnItemDragStart();
            // Unlike the ring button, a locked item is refused here as well.
            if (m_ButtonState.IsLocked || !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                this.OnCCDragEnd(null);
                return;
            }
            m_Icon.transform.localPosition = m_IconPos.localPosition;
        }

        protected override void OnItemDragMove()
        {
            base.OnItemDragMove();
            NailItemTag nail = m_ColliderControl.GetTouchCollider(this.m_Data.category, CCTool.GetUIToScreenPos(m_IconPos.position));
            if (nail == null)
                return;
            // A texture already recorded on the collider means no change. The collider's value is
            // updated before SetShape, so later moves over the same nail are ignored.
            if (nail.texture_index == this.m_Data.texture_index)
                return;
            m_IsUsed = true;
            nail.texture_index = this.m_Data.texture_index;
            m_NailControl.SetShape(nail.index, this.m_Data.texture_index);
            NailSceneManager.PlayParticle(nail.transform.position, "particle/Particle_nail_star_001", TallenorAudioID.Nail_02);
        }

        protected override void OnItemDragEnd()
        {
            base.OnItemDragEnd();
            m_Icon.transform.localPosition = Vector3.zero;
        }
    }
}
