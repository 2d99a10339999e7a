/*
 * Clears a nail decoration under a fixed eraser point on the dragged icon, dispatching on the
 * item's category to a removal routine. Most routines hit-test a collider at that point, skip it
 * if it already carries this item's texture index, stamp that index on it, tell the nail control
 * to remove the layer and play a particle. Polish and sticker instead go through the nail
 * control's position-based polish removal with a per-finger callback. The icon jumps to a drag
 * offset when the drag starts and returns to its rest position once the move-back finishes.
 */
using UnityEngine;

namespace Game
{
public class NailClearButton : NailItemButton
{
    [UnityEngine.SerializeField] Transform m_Icon;
    [UnityEngine.SerializeField] Transform m_PaintTrans;

    [UnityEngine.SerializeField] Transform m_DragPos;
    [UnityEngine.SerializeField] Transform m_DefaultPos;

    /// <summary>
    /// Offsets the icon so the eraser point sits away from the finger; OnMoveBackFinish puts it
    /// back.
    /// </summary>
    protected override void OnStartDarg()
    {
        base.OnStartDarg();

        m_Icon.localPosition = m_DragPos.localPosition;
    }

	protected override void OnItemDragMove() {
        base.OnItemDragMove();
        
        // Categories not listed here clear nothing on a move.
        switch (m_Data.category)
        {
            case NailCategory.Shape:
                RemoveShape();
                break;
            case NailCategory.Polish:
            // Sticker shares the polish path, so both are removed through the position-based
            // polish eraser.
            case NailCategory.Sticker:
                RemovePolish();
                break;

            case NailCategory.Pattern:
                RemovePattern();
                break;

            case NailCategory.Rhinestone:
                RemoveRhinestone();
                break;

            case NailCategory.Ring:
                RemoveRing();
                break;

            case NailCategory.Bracelets:
                RemoveAccessory();
                break;
        }
    }

    protected override void OnMoveBackFinish()
    {
        base.OnMoveBackFinish();
        m_Icon.localPosition = m_DefaultPos.localPosition;
    }

    private void RemoveShape() {
        // Converts the eraser point from UI to screen coordinates before hit-testing.
        var pos         = CCTool.GetUIToScreenPos(m_PaintTrans.position);
        var touchCollider = m_ColliderControl.GetTouchCollider(m_Data.category, pos);

        if(touchCollider==null){
            return;
        };

        // Stamping the clear item's own texture index on the collider acts as a guard: once a nail
        // has been cleared, further move events over it do nothing until another item writes a
        // different index.
        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.SetShape(touchCollider.index, 1, true);

        NailSceneManager.PlayParticle(
            position: touchCollider.transform.position, 
            particleName: "particle/Particle_nail_star_001", TallenorAudioID.Nail_01);
    }

    private void RemovePolish() {
        var pos         = CCTool.GetUIToScreenPos(m_PaintTrans.position);
        
        // The callback receives a finger index and plays the effect at that finger's shape
        // collider, so the effect lands on the nail the nail control reports rather than at the
        // raw eraser point.
        m_NailControl.RemovePolish(pos, finger_index => {
            var touchCollider = m_ColliderControl.GetColliderTag(NailCategory.Shape, finger_index);
            
            NailSceneManager.PlayParticle(
                position: touchCollider.transform.position, 
                particleName: "particle/Particle_nail_star_001",
                TallenorAudioID.Nail_01);
        });
    }

    private void RemovePattern() {
        var pos         = CCTool.GetUIToScreenPos(m_PaintTrans.position);
        var touchCollider = m_ColliderControl.GetTouchCollider(m_Data.category, pos);

        if(touchCollider==null){
            return;
        };

        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.RemovePattern(touchCollider.index);

        NailSceneManager.PlayParticle(
            position: touchCollider.transform.position, 
            particleName: "particle/Particle_nail_star_001",
            TallenorAudioID.Nail_01);
    }

    private void RemoveRhinestone() {
        var pos         = CCTool.GetUIToScreenPos(m_PaintTrans.position);
        var touchCollider = m_ColliderControl.GetTouchCollider(m_Data.category, pos);

        if(touchCollider==null){
            return;
        };

        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.RemoveRhinestone(touchCollider.index);

        NailSceneManager.PlayParticle(
            position: touchCollider.transform.position, 
            particleName: "particle/Particle_nail_star_001",
            TallenorAudioID.Nail_01);
    }

    private void RemoveRing() {
        var pos         = CCTool.GetUIToScreenPos(m_PaintTrans.position);
        var touchCollider = m_ColliderControl.GetTouchCollider(m_Data.category, pos);

        if(touchCollider==null){
            return;
        };

        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.RemoveRing(touchCollider.index);

        NailSceneManager.PlayParticle(
            position: touchCollider.transform.position, 
            particleName: "particle/Particle_nail_star_001",
            TallenorAudioID.Nail_01);
    }

    /// <summary>
    /// Passes the collider's category together with its index to the nail control's generic item
    /// removal.
    /// </summary>
    public void RemoveAccessory() {
        var pos         = CCTool.GetUIToScreenPos(m_PaintTrans.position);
        var touchCollider = m_ColliderControl.GetTouchCollider(m_Data.category, pos);

        if(touchCollider==null){
            return;
        };

        if(touchCollider.texture_index == m_Data.texture_index){
            return;
        }

        touchCollider.texture_index = m_Data.texture_index;

        m_NailControl.RemoveItem(touchCollider.category,touchCollider.index);

        NailSceneManager.PlayParticle(
            position: touchCollider.transform.position, 
            particleName: "particle/Particle_nail_star_002",
            TallenorAudioID.Nail_01);
    }
}

}
