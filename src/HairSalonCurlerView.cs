/*
 * Runs the curler step of the salon. Dragging the UI curler swaps its icon for a 3D curler that
 * follows the pointer on a fixed plane in front of the character, and touching one of three hair
 * zones curls that strand. Each zone is recorded in the role control's curlyAnimList, so it is
 * curled only once. The first two curls play the strand animation and then re-enable dragging. The
 * third curl also runs the oil steaming sequence and dispatches the completion and next-step
 * signals. The 3D curler is instantiated on the first drag and destroyed after each curl, so the
 * next drag loads a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using System.Collections;
using ZenmeNia;

public class HairSalonCurlerView :  HairSalonBaseItem
{
	public Transform itemObjParent;
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }
    [SerializeField]
    private Image baseImg;
    [SerializeField]
    private GameObject mask;
    [SerializeField]
    private Material[] mats;
    [SerializeField]
    private ParticleSystem oilPS;
    public Collider m_Collider;
    public Camera m_UICamera;
    private GameObject itemObj;
    public string m_3DItemName = string.Empty;
    private HairSalonRoleControl salonRoleControl;
    /// <summary>
    /// Cleared when a strand is curled. While it is false, drag end leaves the base image hidden
    /// instead of restoring it.
    /// </summary>
    private bool canPlayAnim = true;
    [SerializeField]
    private Vector3 m_Offset = Vector3.zero;

    /// <summary>
    /// Hue read from the base image's material in Start. It is copied into the curled strand's
    /// material as _Discolor, so the strand takes on this curler's color.
    /// </summary>
    private Color selfColor;

    protected override void Start ()
    {
        base.Start ();
        salonRoleControl = GetComponentInParent<HairSalonRoleControl>();
        Material material = baseImg.material;
        selfColor = material.GetColor("_Hue");
    }

    protected override void OnCCDragStart (PointerEventData eventData )
    {
        if(enableDrag == false) return;
        base.OnCCDragStart (eventData);
        // Load3DItem either instantiates the curler or reuses it, and in both cases leaves it
        // inactive until the first move decides what to show.
        Load3DItem();
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01,false);
    }
    protected override void OnCCDragMove ( PointerEventData eventData )
    {
        if(enableDrag == false) return;
        base.OnCCDragMove (eventData);
        // MoveTransform dereferences itemObj, so moves are ignored until Load3DItem has created
        // it.
        if(itemObj == null) return;
        // While GetHitEnable reports a hit on m_Collider, the flat icon is shown and the 3D curler
        // is hidden. Otherwise the 3D curler replaces the icon.
        if(IsOutFrame()){
            baseImg.enabled = true ;
            itemObj.SetActive(false);
            }else{
                baseImg.enabled = false ;
                if(itemObj != null)itemObj.SetActive(true);
            }
            MoveTransform(eventData);
    }
    protected override void OnCCDragEnd ( PointerEventData eventData )
    {
        base.OnCCDragEnd (eventData);
        // canPlayAnim is false once a strand has been curled, so the icon stays hidden while the
        // curl animation runs.
        if (canPlayAnim) {
            baseImg.enabled = true ;
        } else {
            baseImg.enabled = false;
        }

        if(itemObj != null)itemObj.SetActive(false);
        // Falls back to the standby pose only while no strand has been curled yet.
        if (salonRoleControl.curlyAnimList.Count == 0)
        {
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01,false);
        }
    }
    private void Load3DItem(){
        if ( itemObj == null ) 
		{
            // Unity's null check is true for a destroyed object, so after a curl destroys the
            // curler this branch builds a new one.
            itemObj = TallenorLoad.Instantiate(m_3DItemName,itemObjParent,ZenmeNia.TallenorLoad.TransStayOption.Local );
            itemObj.SetActive(false);
			return ;
		}
        itemObj.SetActive(false);
    }
    private bool IsOutFrame(){
        return CCCollider.GetHitEnable(m_Collider,Input.mousePosition,m_UICamera );
    }
    private void MoveTransform(PointerEventData eventData ){
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Intersects the pointer ray with the plane z = -0.23, where t is the distance along the
        // ray to that plane. For example, origin z -10 and direction z 1 give t = 9.77. The y
        // floor of 0.15 keeps the curler at or above that height.
        float t = (-0.230f - ray.origin.z) / ray.direction.z;
        Vector3 planeInput = ray.GetPoint(t);
        if ( planeInput.y < 0.15f )
        {
            planeInput.y = 0.15f ;
        }
        itemObj.transform.position = planeInput;
        itemObj.transform.position += m_Offset;

        // The three zones share y between 0.88 and 1.50 and split x into (-0.13,-0.06),
        // (-0.06,0.06) and (0.06,0.13), with all bounds exclusive. A point at x 0.0, y 1.2 curls
        // hair_02, while x exactly -0.06 matches none. The Contains check stops a strand from
        // being curled twice.
        if (planeInput.x < -0.06f && planeInput.x > -0.13f && planeInput.y > 0.88f && planeInput.y < 1.50f && !salonRoleControl.curlyAnimList.Contains("hair_01"))
        {
            salonRoleControl.curlyAnimList.Add("hair_01");
            // canPlayAnim and enableDrag are set before OnCCDragEnd, so that call keeps the icon
            // hidden and later drag events return early. Destroy only takes effect at the end of
            // the frame, so OnCCDragEnd can still deactivate the curler.
            canPlayAnim = false;
            Destroy(itemObj);
            enableDrag = false;
            OnCCDragEnd(eventData);
            StartCoroutine(PlayCurlyAnim("hair_01"));
            mask.SetActive(true);
            // Each zone tints its own material: mats[0], mats[1] and mats[2] go with hair_01,
            // hair_02 and hair_03.
            mats[0].SetColor("_Discolor", selfColor);
            return;
        }

        if (planeInput.x < 0.06f && planeInput.x > -0.06f && planeInput.y > 0.88f && planeInput.y < 1.50f && !salonRoleControl.curlyAnimList.Contains("hair_02"))
        {
            salonRoleControl.curlyAnimList.Add("hair_02");
            canPlayAnim = false;
            Destroy(itemObj);
            enableDrag = false;
            OnCCDragEnd(eventData);
            StartCoroutine(PlayCurlyAnim("hair_02"));
            mask.SetActive(true);
            mats[1].SetColor("_Discolor", selfColor);
            return;
        }

        if (planeInput.x < 0.13f && planeInput.x > 0.06f && planeInput.y > 0.88f && planeInput.y < 1.50 && !salonRoleControl.curlyAnimList.Contains("hair_03"))
        {
            salonRoleControl.curlyAnimList.Add("hair_03");
            canPlayAnim = false;
            Destroy(itemObj);
            enableDrag = false;
            OnCCDragEnd(eventData);
            StartCoroutine(PlayCurlyAnim("hair_03"));
            mask.SetActive(true);
            mats[2].SetColor("_Discolor", selfColor);
            return;
        }
    }

    IEnumerator PlayCurlyAnim(string name) {

        // The icon stops receiving raycasts during the curl. The loop then polls the role's hair
        // Animation each frame until the named clip stops, with the curl sound looping meanwhile.
        baseImg.raycastTarget = false;
        baseImg.enabled = false;
        salonRoleControl.hairAnim.Play(name);
        TallenorAudio.PlayOnTarget(gameObject,"sfx/hair_05_curl_sticks",true);
        while (salonRoleControl.hairAnim.IsPlaying(name))
        {
            yield return new WaitForEndOfFrame();
        }
        TallenorAudio.StopOnTarget(gameObject);

        // Only the third curl runs the finish. The oil object slides to local x -0.325 over 1 s,
        // then steams for 3 s, with the particle effect joining after 0.5 s. It then slides out to
        // -0.860 while the character looks and puts the hair down, and the step advances once that
        // clip ends.
        if (salonRoleControl.curlyAnimList.Count == 3)
        {
            HairSalonData.Instance.oil = TallenorLoad.Instantiate("salon_oil",null,ZenmeNia.TallenorLoad.TransStayOption.Local );
            CCAction.MoveLocalX(HairSalonData.Instance.oil,-0.325f,1f,LeanTweenType.linear);
            HairSalonData.Instance.oil.transform.SetParent(roleControl.CurRole.transform);

            yield return new WaitForSeconds(1f);

            Animation oilAnim = HairSalonData.Instance.oil.GetComponent<Animation>();
            oilAnim.Play();
            TallenorAudio.PlayOnTarget(HairSalonData.Instance.oil,"sfx/hair_06_evaporator",true);
            yield return new WaitForSeconds(0.5f);
            oilPS.Play();
            yield return new WaitForSeconds(2.5f);
            TallenorAudio.StopOnTarget(HairSalonData.Instance.oil);
            oilPS.Stop();
            CCAction.MoveLocalX(HairSalonData.Instance.oil,-0.860f,1f,LeanTweenType.linear);
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Look,true);
            completePsSignal.Dispatch(HairsalonCategory.Curler);
            salonRoleControl.hairAnim.Play("hair_putdownhair");
            while (salonRoleControl.hairAnim.IsPlaying("hair_putdownhair"))
            {
                yield return new WaitForEndOfFrame();
            }
            Destroy(HairSalonData.Instance.oil);
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01,false);
            toNextStepSignal.Dispatch(HairsalonCategory.Curler);
        }
        // Reached after every curl, including the last, to hide the mask and re-enable dragging.
        mask.SetActive(false);
        enableDrag = true;
    }
}
