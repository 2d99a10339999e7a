/*
 * Applies an accessory texture to the collider under the pointer while the button is dragged,
 * marking the drag as used and playing a particle and sound at that spot. An unpurchased item
 * instead triggers its lock state and ends the drag at once.
 */
using UnityEngine.UI;
using ZenmeNia;
using UnityEngine.EventSystems;

namespace Game
{

public class NailAccessoryButton : NailItemButton
{
    [UnityEngine.SerializeField] Image m_Icon;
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
        }
	}

	protected override void OnItemDragMove()
	{
		base.OnItemDragMove();

        // Hit-tests at the raw pointer position rather than at an offset icon point, filtered by
        // this item's category.
        var touchCollider = m_ColliderControl.GetTouchCollider(m_Data.category, UnityEngine.Input.mousePosition);

        if(touchCollider==null){
            return;
        };

        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        m_IsUsed = true;

        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.SetAccessory(touchCollider.index, m_Data.texture_index);

        NailSceneManager.PlayParticle(touchCollider.transform.position, "particle/Particle_nail_star_002",TallenorAudioID.Nail_02);
	}
}

}
