/*
 * Runs the rinse step. While dragged, the shower hides its icon, shows a move marker, loops a
 * water sound and removes foam at the trigger position on each move. The foam callback counts
 * removals. When the count reaches the water control's Count, the step finishes, adds drop water
 * and sends its completion and next-step signals. A splash particle plays while the shower's local
 * position is inside a fixed rectangle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using ZenmeNia;

public class HairSalonShowerView :  HairSalonBaseItem
{
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [SerializeField]
    private Image m_BaseImg ;
    [SerializeField]
    private ParticleSystem m_SplashPar ;
    [SerializeField]
    private HairsalonWaterControl m_WaterControl ;
    public RectTransform paoWaterParent;
    public RectTransform moveTarget;
    private int hasClearPaoCount;
    private bool isPlayPar;
    private void showPaoHandler(){
        // Returns early for callbacks after completion, so the finish runs once.
        if ( m_Finished == true )return ;
        hasClearPaoCount++;
        if( hasClearPaoCount >= m_WaterControl.Count ){
            m_Finished = true ;
            // The drag end runs first, restoring the icon, hiding the marker and stopping the
            // sound.
            OnCCDragEnd(null );
            m_WaterControl.AddDropWater();
            completePsSignal.Dispatch(HairsalonCategory.Shower);
            toNextStepSignal.Dispatch(HairsalonCategory.Shower);
        }
    }
    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if(enableDrag == false) return;
        base.OnCCDragStart(eventData);
        m_BaseImg.enabled = false ;
        moveTarget.gameObject.SetActive(true);
        TallenorAudio.PlayOnTarget(gameObject,"sound_effect/hair_02_water",true);
        m_GuideControl.StopGuide();
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        CheckSplash();
        m_WaterControl.RemovePao(Trigger.position,showPaoHandler);
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_BaseImg.enabled = true ;
        moveTarget.gameObject.SetActive(false);
        TallenorAudio.StopOnTarget(gameObject);
        if(m_Finished == false){
            m_GuideControl.PlayGuide(HairsalonCategory.Shower, true);
        }
    }

    protected override void OnMoveBackFinish ()
    {
        base.OnMoveBackFinish ();
        // Resets the rotation to zero once the move back is done.
        transform.localEulerAngles = new Vector3(0, 0, 0);
    }
    private void CheckSplash() {
        // The window bounds are exclusive, in local units: x between 72 and 306, y between 178 and
        // 600. A position of (100, 300) splashes, while (100, 650) stops it.
        if (transform.localPosition.y > 178 && transform.localPosition.y < 600 && transform.localPosition.x > 72 && transform.localPosition.x < 306) {
            PlaySplashPar();
        } else {
            m_SplashPar.Stop();
            isPlayPar = false;
        }
    }

    private void PlaySplashPar(){
        // isPlayPar makes Play run only on entering the window; CheckSplash clears it on leaving.
        if (isPlayPar == false) {
            m_SplashPar.Play();
            isPlayPar = true;
        }
    }
}
