/*
 * Places rhinestones of this item's texture on the nail under an offset icon point, following the
 * same flow as the pattern button but calling SetRhinestone. An unpurchased item triggers its lock
 * state, ends the drag and returns before the icon offset is applied.
 */
using UnityEngine.UI;
using UnityEngine;

using ZenmeNia;

namespace Game
{

public class NailRhinestoneButton : NailItemButton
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
        };

        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        // Set only after a new texture is written, so OnCCDragEnd reports the item finished only
        // when at least one nail changed.
        m_IsUsed = true;

        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.SetRhinestone(touchCollider.index, m_Data.texture_index);

        NailSceneManager.PlayParticle(touchCollider.transform.position, "particle/Particle_nail_star_001",TallenorAudioID.Nail_02);
	}

    protected override void OnItemDragEnd()
    {
        base.OnItemDragEnd();
        // Zero returns the icon to its parent's origin, undoing the drag-start offset.
        m_Icon.transform.localPosition = Vector3.zero;
    }
}
}
