/*
 * Applies a pattern texture to the nail under the dragged icon. On drag start the icon moves to an
 * offset point, each move hit-tests at that point's screen position and writes the pattern once
 * per collider, and drag end puts the icon back at its origin. Unpurchased items trigger the lock
 * state and end the drag without moving the icon.
 */
using UnityEngine;
using UnityEngine.UI;

using ZenmeNia;

namespace Game
{
public class NailPatternButton : NailItemButton
{
    [UnityEngine.SerializeField] Image m_Icon;
    [UnityEngine.SerializeField] Transform m_IconPos;

    protected override void Init()
    {
        base.Init();
        m_Icon.SetSprite( m_Data.GetIconPath() , true);
    }

    protected override void OnItemDragStart()
    {
        base.OnItemDragStart();

        if(!m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();

            OnCCDragEnd(null);

            return;
        }

        m_Icon.transform.localPosition = m_IconPos.localPosition;
    }

    protected override void OnItemDragMove()
    {
        base.OnItemDragMove();

        var pos = CCTool.GetUIToScreenPos( m_IconPos.position );
        var touchCollider = m_ColliderControl.GetTouchCollider(m_Data.category,pos);

        if(touchCollider==null){
            return;
        }

        // Skipping colliders that already carry this texture stops repeated particles and
        // SetPattern calls while the pointer rests on one nail.
        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        m_IsUsed = true;


        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.SetPattern(touchCollider.index, m_Data.texture_index);


        NailSceneManager.PlayParticle(touchCollider.transform.position, "particle/Particle_nail_star_001",TallenorAudioID.Nail_02);
    }

    protected override void OnItemDragEnd()
    {
        base.OnItemDragEnd();
        m_Icon.transform.localPosition =Vector3.zero;
    }
}

}
