/*
 * Runs the shampoo step. While dragged, the bottle is tilted, its move root is shifted, and each
 * move asks the water control to show foam at the trigger position. Each call of the foam callback
 * increments a counter kept on HairSalonData.Instance. Once that counter reaches the water
 * control's Count, the step finishes and sends its completion and next-step signals. The counter
 * and the shampooWorked flag live on the shared data instance, so every shampoo view reads and
 * updates the same values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using ZenmeNia;

public class HairSalonShampooView :  HairSalonBaseItem
{
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }
    [SerializeField]
    private HairsalonWaterControl m_WaterControl ;
    [SerializeField]
    private Transform m_MovePos ;
    [SerializeField]
    private Transform m_MoveRoot ;
    [SerializeField]
    private int m_ShampooId = 1 ;
    private void showPaoHandler(){
        // Returns early after completion, so the signals are sent once.
        if ( m_Finished == true ) return ;
        HairSalonData.Instance.shampooCount++;
        if( HairSalonData.Instance.shampooCount >= m_WaterControl.Count ){
            m_Finished = true ;
            OnCCDragEnd(null );
            completePsSignal.Dispatch(HairsalonCategory.Shampoo);
            toNextStepSignal.Dispatch(HairsalonCategory.Shampoo);
        }
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }
    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if(enableDrag == false) return;
        base.OnCCDragStart(eventData);
        m_MoveRoot.localPosition = m_MovePos.localPosition ;
        // Uses dragRoatationZ when it is positive and 30 degrees otherwise; for example, 0 gives a
        // 30-degree tilt.
        transform.localEulerAngles = new Vector3(0, 0, dragRoatationZ >0 ?dragRoatationZ : 30f);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);
        m_GuideControl.StopGuide();
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        bool m_HasWorked = m_WaterControl.ShowPao(Trigger.position,m_ShampooId,showPaoHandler);
        // shampooWorked only goes from false to true here. OnCCDragEnd reads it to play the
        // non-looping standby pose while no foam has appeared yet.
        if (HairSalonData.Instance.shampooWorked == false && m_HasWorked == true) {
            HairSalonData.Instance.shampooWorked = m_HasWorked;
        }

        if(m_HasWorked) {
            // Plays the non-looping shampoo sound on each move where foam was shown.
            TallenorAudio.PlayOnTarget(gameObject,"sfx/hair_02_shampoo",false);
        }
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        // Drag end undoes the move-root shift and the tilt applied at drag start.
        m_MoveRoot.localPosition = Vector3.zero;
        transform.localEulerAngles =  Vector3.zero;
        if (HairSalonData.Instance.shampooWorked == false) 
        {
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop, true);
        }

        TallenorAudio.StopOnTarget(gameObject);
        if(m_Finished == false){
            m_GuideControl.PlayGuide(HairsalonCategory.Shampoo, true);
        }
    }
}
