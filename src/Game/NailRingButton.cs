/*
 * Drag button that puts a ring on the nail under the dragged icon. A drag that starts on an
 * unpurchased item triggers the button state's action and ends at once. Otherwise the icon snaps
 * to its anchor, each move tests that anchor against the ring colliders, and drag end returns the
 * icon to centre.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class NailRingButton : NailItemButton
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
            if (!m_ButtonState.IsPurchased)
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
            // Converts the anchor's UI position to screen space and tests it against colliders of
            // this item's category.
            NailItemTag nail = m_ColliderControl.GetTouchCollider(this.m_Data.category, CCTool.GetUIToScreenPos(m_IconPos.position));
            if (nail == null)
                return;
            // The collider remembers the texture it last received, so hovering the same nail does
            // not reapply. SetRing then fills both hands from this one index.
            if (nail.texture_index == this.m_Data.texture_index)
                return;
            m_IsUsed = true;
            nail.texture_index = this.m_Data.texture_index;
            m_NailControl.SetRing(nail.index, this.m_Data.texture_index);
            NailSceneManager.PlayParticle(nail.transform.position, "particle/Particle_nail_star_001", TallenorAudioID.Nail_02);

        }

        protected override void OnItemDragEnd()
        {
            base.OnItemDragEnd();
            m_Icon.transform.localPosition = Vector3.zero;
        }
    }
}
