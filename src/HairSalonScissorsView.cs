/*
 * Runs the haircut step. Dragging the scissors swaps the icon for a 3D pair that follows the
 * pointer on the z = -0.23 plane, and a forward raycast from the blades picks which of four hair
 * groups is under them. Each group, named hairgroup1 to hairgroup4, is cut once: its index goes
 * out on the put-down-hair signal, its tip image turns transparent, its key is added to
 * cutHairList and the snip animation restarts. When a snip ends with four keys recorded, the
 * completion and next-step signals fire and dragging is switched off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using ZenmeNia;

public class HairSalonScissorsView :  HairSalonBaseItem
{
	public Transform itemObjParent;
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [Inject]
    public HairSalonPutdownHairSignal putDownHairSignal { get; set; }
    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }
    public Image baseImg;
    [SerializeField]
    private GameObject tip;
    [SerializeField]
    private Image[] tips;
    public Collider m_Collider;
    public Camera m_UICamera;
    private GameObject itemObj;
    public string m_3DItemName = string.Empty;
    /// <summary>
    /// Handle of the running snip coroutine, so a new cut can stop the previous one before starting
    /// its own.
    /// </summary>
    private Coroutine scissorsAnimCoroutine;
    private HairSalonRoleControl salonRoleControl;
    /// <summary>
    /// Animation on the 3D scissors, fetched once when the item is first instantiated.
    /// </summary>
    private Animation scissorsAnim;
    [SerializeField]
    private Vector3 m_Offset = Vector3.zero;
    [SerializeField]
    private Vector3 m_UIOffset = Vector3.zero;
    protected override void Start ()
    {
        base.Start ();
        salonRoleControl = GetComponentInParent<HairSalonRoleControl>();
    }

    protected override void OnCCDragStart (PointerEventData eventData )
    {
        if(enableDrag == false) return;
        base.OnCCDragStart (eventData);
        Load3DItem();
        // The tip overlay is visible only during a drag; OnCCDragEnd hides it again.
        tip.SetActive(true);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01,false);
    }
    protected override void OnCCDragMove ( PointerEventData eventData )
    {
        if(enableDrag == false) return;
        base.OnCCDragMove (eventData);
        // While GetHitEnable reports a hit on m_Collider, the icon is fully opaque, the dragged
        // transform shifts by m_UIOffset on each such move and the 3D scissors are hidden.
        // Otherwise the icon goes transparent with alpha 0 and the 3D scissors show.
        if(IsOutFrame()){
            baseImg.color = Color.white;
            transform.position += m_UIOffset;
            itemObj.SetActive(false);
        }else{
            Color color = Color.white;
            color.a = 0;
            baseImg.color = color;
            if(itemObj != null)itemObj.SetActive(true);
        }
        MoveTransform(eventData);
    }
    protected override void OnCCDragEnd ( PointerEventData eventData )
    {
        base.OnCCDragEnd (eventData);
        baseImg.color = Color.white;
        if(itemObj != null)itemObj.SetActive(false);
        tip.SetActive(false);
    }
    private void Load3DItem(){
        if ( itemObj == null ) 
		{
			itemObj = TallenorLoad.Instantiate(m_3DItemName,itemObjParent,ZenmeNia.TallenorLoad.TransStayOption.Local );
            scissorsAnim = itemObj.GetComponent<Animation>()  ;
            itemObj.SetActive(false);
			return ;
		}
        itemObj.SetActive(false);
    }
    private void MoveTransform(PointerEventData eventData ){
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // t is the ray distance to the plane z = -0.23. For example, origin z -10 and direction z
        // 1 give t = 9.77. y is then floored at 0.15.
        float t = (-0.230f - ray.origin.z) / ray.direction.z;
        Vector3 planeInput = ray.GetPoint(t);
        if ( planeInput.y < 0.15f )
        {
            planeInput.y = 0.15f ;
        }
        itemObj.transform.position = planeInput;
        // The fixed offset (-0.026, 0.08, 0) positions the blades. The raycast then starts from
        // that point and goes along world +z.
        itemObj.transform.position += new Vector3(-0.026f,0.08f,0f) ;
        Ray itemRay = new Ray(itemObj.transform.position,Vector3.forward);
        RaycastHit hit;
        if(Physics.Raycast(itemRay, out hit))
        {
            // Groups are told apart by the hit object's name. The Contains check skips a group
            // that is already cut, so each group fires once even though this runs on every move.
            if(hit.transform.name == "hairgroup1" && !salonRoleControl.cutHairList.Contains("hair_01"))
            {
                putDownHairSignal.Dispatch(1);
                tips[0].color = new Color (1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_01");
                // Stops the previous snip's animation, sound and coroutine before restarting. The
                // stopped coroutine never reaches its count check, but the new one does, so the
                // fourth cut still finishes the step.
                if(scissorsAnimCoroutine != null){
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                   StopCoroutine( scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
                return;
            }

            if(hit.transform.name == "hairgroup2" && !salonRoleControl.cutHairList.Contains("hair_02"))
            {
                putDownHairSignal.Dispatch(2);
                tips[1].color = new Color (1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_02");
                if(scissorsAnimCoroutine != null){
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                    StopCoroutine( scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
                return;
            }

            if(hit.transform.name == "hairgroup3" && !salonRoleControl.cutHairList.Contains("hair_03"))
            {
                putDownHairSignal.Dispatch(3);
                tips[2].color = new Color (1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_03");
                if(scissorsAnimCoroutine != null){
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                    StopCoroutine( scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
                return;
            }
            if(hit.transform.name == "hairgroup4" && !salonRoleControl.cutHairList.Contains("hair_04"))
            {
                putDownHairSignal.Dispatch(4);
                tips[3].color = new Color (1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_04");
                if(scissorsAnimCoroutine != null){
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                    StopCoroutine( scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
                return;
            }
        }
    }
    private bool IsOutFrame(){
        return CCCollider.GetHitEnable(m_Collider,Input.mousePosition,m_UICamera );
    }

    IEnumerator PlayScissorsAnim(PointerEventData eventData){
        scissorsAnim.Play();
        TallenorAudio.PlayOnTarget(itemObj,"sfx/hair_01_scissors",true);
        // Waits frame by frame while the clip named scissors plays, with the snip sound looping.
        while (scissorsAnim.IsPlaying("scissors"))
        {
            yield return new WaitForEndOfFrame();
        }
        TallenorAudio.StopOnTarget(itemObj);
        // A count of 4 means every group is cut. Only then is the 3D item destroyed and the drag
        // ended.
        if (salonRoleControl.cutHairList.Count == 4) {
            completePsSignal.Dispatch(HairsalonCategory.Scissors);
            toNextStepSignal.Dispatch(HairsalonCategory.Scissors);
            Destroy(itemObj);
            enableDrag = false;
            OnCCDragEnd(eventData);
        }

    }
}
