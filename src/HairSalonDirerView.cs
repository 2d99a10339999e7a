/*
 * Runs the dryer step. Dragging the dryer hides its icon, shows a 3D dryer following the pointer
 * on the z = -0.23 plane plus a UI marker offset by m_UIOffset, and starts the hair-blowing
 * animation. Each move asks the water control to remove drops at the trigger position. The
 * callback counts removals, and when the count reaches the water control's Count the step
 * finishes: the drag ends, the mask is raised and, half a second later, the completion and
 * next-step signals are sent. Blowing stops while the pointer is left of x = -0.09 and restarts
 * when it comes back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using System.Collections;
using ZenmeNia;

public class HairSalonDirerView :  HairSalonBaseItem
{
    [SerializeField]
    private Image baseImg ;
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    public RectTransform paoWaterParent;
    public RectTransform moveTarget;
    private Camera m_UICamera ;
    /// <summary>
    /// Drops cleared so far, compared against m_WaterControl.Count in clearWaterHandler.
    /// </summary>
    private int hasClearWaterCount;
    [SerializeField]
    private  Collider m_Collider ;
    [SerializeField]
    private HairsalonWaterControl m_WaterControl ;
    [SerializeField]
    private GameObject m_Mask ;
	public Transform itemObjParent ;
    private GameObject itemObj ;
    public string m_3DItemName = string.Empty;
    [SerializeField]
    private Vector3 m_Offset ;
    [SerializeField]
    private Vector3 m_UIOffset ;
    private HairSalonRoleControl m_RoleControl ;
    protected override void Awake(){
        base.Awake();
        // Overrides dragRoatationZ with 20 for the dryer.
        dragRoatationZ = 20f;
        // Requires an object tagged UICamera when Awake runs. FindWithTag returns null otherwise,
        // and the GetComponent call would then throw.
        m_UICamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        m_RoleControl =  GetComponentInParent<HairSalonRoleControl>();
    }
    private void clearWaterHandler(){
        // Returns early for callbacks arriving after completion, so the finish runs once.
        if ( m_Finished == true )return ;
        hasClearWaterCount++;
        if( hasClearWaterCount >= m_WaterControl.Count ){
            m_Finished = true ;
            // enableDrag is cleared before the forced drag end, so later move events return before
            // touching the water or the 3D item.
            enableDrag = false;
            m_Mask.SetActive(true);
            OnCCDragEnd(null );
            StartCoroutine(delayPlayZhaojingziAnmation());
        }
    }
    IEnumerator delayPlayZhaojingziAnmation(){
        // Waits 0.5 s, then enables the scene pose, sends the Direr completion and next-step
        // signals and removes the 3D dryer.
        yield return new WaitForSeconds(0.5f);
        HairSalonAnimationData animation = m_Role.Animation.SceneAnimData as HairSalonAnimationData;
        animation.SetPoseEnable(true);
        completePsSignal.Dispatch(HairsalonCategory.Direr);
        toNextStepSignal.Dispatch(HairsalonCategory.Direr);
        baseImg.color = Color.white;
        enableDrag = false;
        Destroy(itemObj);
    }
    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if(enableDrag == false) return;
        base.OnCCDragStart(eventData);
        TallenorAudio.PlayOnTarget(gameObject,"sfx/hair_04_dryer_loop",true);
        baseImg.enabled = false;
        moveTarget.gameObject.SetActive(true);
        // The marker sits at the dryer's position plus m_UIOffset and is placed there again after
        // every move.
        moveTarget.transform.position = transform.position + m_UIOffset ;
        Load3DItem();
        m_RoleControl.PlayBlowAnimation(HailsalonAnimationType.Start);
        m_GuideControl.StopGuide();
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        if(enableDrag == false) return;
        m_WaterControl.RemoveDropWater(Trigger.position,clearWaterHandler );
        MoveTransform(eventData );
        moveTarget.transform.position = transform.position + m_UIOffset ;
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_WaterControl.StopWaterShake();
        m_RoleControl.PlayBlowAnimation(HailsalonAnimationType.End);
        // Resets the marker onto the dryer before hiding it. The guide replays only while the step
        // is unfinished.
        moveTarget.transform.position = transform.position;
        moveTarget.gameObject.SetActive(false);
        baseImg.enabled = true ;
        if(itemObj != null)itemObj.SetActive(false);
        TallenorAudio.StopOnTarget(gameObject);
        if(m_Finished == false){
            m_GuideControl.PlayGuide(HairsalonCategory.Direr, true);
        }
    }

    protected override void OnMoveBackFinish ()
    {
        base.OnMoveBackFinish ();
        // Stops the dryer loop again once the move back has finished.
        TallenorAudio.StopOnTarget(gameObject);
    }

    private bool IsOutFrame(){
        return CCCollider.GetHitEnable(m_Collider,Input.mousePosition,m_UICamera );
    }

    private void MoveTransform(PointerEventData eventData ){
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // t is the ray distance to the plane z = -0.23. For example, origin z -10 and direction z
        // 1 give t = 9.77.
        float t = (-0.23f - ray.origin.z) / ray.direction.z;
        Vector3 planeInput = ray.GetPoint(t);
        // 根据x值判断是否应该播放动画
        if(m_RoleControl.m_MoveHair.gameObject != null){
            // Left of x = -0.09 the blow animation is ended, but only if its start or loop clip is
            // playing, so End is not sent on every move.
            if(planeInput.x < -0.09f){
                if ( m_RoleControl.m_MoveHair.m_animation.IsPlaying("blow_loop") ||  m_RoleControl.m_MoveHair.m_animation.IsPlaying("blow_start")) {
                    m_RoleControl.PlayBlowAnimation(HailsalonAnimationType.End);
                }
            }else{
                // Restarts only when the last clip was blow_end or nothing is playing, so a
                // running start or loop is not interrupted. It never restarts once the step has
                // finished.
                if( m_Finished == false && (m_RoleControl.m_MoveHair.m_animation.clip.name == "blow_end" ||  m_RoleControl.m_MoveHair.m_animation.isPlaying == false)){
                    m_RoleControl.PlayBlowAnimation(HailsalonAnimationType.Start);
                }
            }
        }

        if ( planeInput.y < 0.15f )
        {
            planeInput.y = 0.15f ;
        }
        itemObj.transform.position = planeInput;
        itemObj.transform.position += m_Offset;
    }
    private void Load3DItem(){
        if ( itemObj == null ) 
		{
			itemObj = TallenorLoad.Instantiate(m_3DItemName,itemObjParent,ZenmeNia.TallenorLoad.TransStayOption.Local );
            itemObj.SetActive(true);
			return ;
		}
        itemObj.SetActive(true);
    }
}
