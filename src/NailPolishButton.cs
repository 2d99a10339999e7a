/*
 * Paints polish by dragging a tool. When a purchased item's drag starts, the icon is swapped for
 * the tool at its drag position and the paint pattern is set from the item. Each move paints at
 * the paint point's screen position, and after the move-back finishes the icon returns and the
 * tool is hidden. Unpurchased items trigger the lock state and end the drag.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

public class NailPolishButton : NailItemButton
{

    [UnityEngine.SerializeField] Image m_Icon;
    [UnityEngine.SerializeField] Image m_Tool;
    [UnityEngine.SerializeField] Transform m_PaintTrans;

    [UnityEngine.SerializeField] Transform m_DragPos;

    [UnityEngine.SerializeField] Transform m_DefaultPos;

    TallenorMakeupPattern m_Parttern;

    bool m_IsGuided;


    protected override void Init()
    {
        base.Init();
        m_Icon.SetSprite( m_Data.GetIconPath() , true);
        m_Tool.SetSprite( m_Data.GetToolPath() , true);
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

        m_Icon.gameObject.SetActive(false);

        m_Tool.transform.parent.gameObject.SetActive(true);

        m_Tool.transform.parent.localPosition = m_DragPos.localPosition;
       

        m_NailControl.SetPaintPattern(m_Data.category, m_Data.texture_index);

        m_IsGuided = false;

    }

    protected override void OnItemDragMove()
    {
        base.OnItemDragMove();

        var pos = CCTool.GetUIToScreenPos( m_PaintTrans.position );

        // The callback marks the drag as used and hides the guide the first time it runs in a
        // drag; m_IsGuided is reset on drag start.
        m_NailControl.Paint(pos, ()=>{
            m_IsUsed = true;

            if(!m_IsGuided)
            {
                m_IsGuided = true;
                m_GuideContorl.HideGuide(m_Data.category);
            }
        }
        );
    }

    protected override void OnMoveBackFinish()
    {
        base.OnMoveBackFinish();
        m_Icon.gameObject.SetActive(true);

        m_Tool.transform.parent.gameObject.SetActive(false);
        m_Tool.transform.parent.localPosition = m_DefaultPos.localPosition;
    }
}
