/*
 * Shows the hint for one treatment item on the patient. Each frame it keeps itself over a wound
 * object by projecting through the main camera and the UI camera. A ClinicTipsSignal carrying its
 * own item id starts or stops three parts: a blinking circle, a sliding arrow and a hand moving
 * from the item toward the circle. Each part is an optional child found by name in Start. The
 * item's transform is fetched from clinic data on the first matching signal and then cached.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;

public class ClinicSickItemView : GameView 
{
	public GameClinicItemId itemId;
	private Camera mUICamera;
	private Transform circleTrans;
	private Transform ArrowTrans;
	public Transform HandTrans{
		set{ handTrans = value; }
	}
	private Transform handTrans;
	[SerializeField]
	private int TipCount = 3;
		public float targetPos;
        private Vector3 arrowInitPos;
		private Vector3 handInitPos;
	/// <summary>
	/// Length in seconds of one blink phase and one slide.
	/// </summary>
	public float time;
    private Transform itemTrans;
    public GameObject woundObj;
    [Inject]
    public ClinicTipsSignal clinicTipsSignal { get; set; }

    [Inject]
    public TallenorClinicData clinicData { get; set; }

    protected override void Start ()
	{
		base.Start();
        mUICamera = GetComponentInParent<Camera>();
		circleTrans = transform.Find ("circle");
		ArrowTrans = transform.Find ("arrow");
		handTrans = transform.Find ("hand");
    }

    void Update()
    {
        if (woundObj != null && mUICamera!=null)
        {
            ResetSelfPosition();
        }
    }

    /// <summary>
    /// Converts the wound's world position to screen space with the main camera. It zeroes z, then
    /// converts back through the UI camera so the hint sits over the wound.
    /// </summary>
    void ResetSelfPosition()
    {
        Vector3 tempV = Camera.main.WorldToScreenPoint(woundObj.transform.position);
        tempV.z = 0;
        transform.position =mUICamera.ScreenToWorldPoint(tempV);
    }

    protected override void OnRegister ()
	{
		base.OnRegister ();
		clinicTipsSignal.AddListener (SetTipState);
	}


	protected override void OnUnRegister ()
	{
		clinicTipsSignal.RemoveListener (SetTipState);
		base.OnUnRegister ();
	}

	private void SetTipState(GameClinicItemId id, bool state)
	{
		if (id != itemId) {
			return;
		}
        // If clinic data has no object for this item yet, the signal is ignored and the next one
        // tries again.
        if (itemTrans == null)
        {
            GameObject obj = clinicData.GetTreatItem(itemId);
            if  (obj == null)
            {
                return;
            }
            itemTrans = obj.transform;
        }
		if (state) {
			if (circleTrans != null) {
				StartCoroutine ("StartTip");
			}
			if (ArrowTrans != null) {
				arrowInitPos = ArrowTrans.localPosition;
				StartCoroutine ("StartArrow");
			}

			if (handTrans != null) {
				handTrans.position = itemTrans.position;
				// The hand starts 90 units below the item in local space, and each arrow cycle
				// restarts it from there.
				handTrans.localPosition -= new Vector3 (0, 90, 0);
				handInitPos = handTrans.localPosition;
            }

		} else {
			if (circleTrans != null) {
				StopCoroutine ("StartTip");
				circleTrans.gameObject.SetActive (false);
			}
			if (ArrowTrans != null) {
				StopCoroutine ("StartArrow");
				LeanTween.cancel (ArrowTrans.gameObject);
				ArrowTrans.gameObject.SetActive (false);
				ArrowTrans.localPosition = arrowInitPos;
			}
			if (handTrans != null) {
				LeanTween.cancel (handTrans.gameObject);
				handTrans.gameObject.SetActive (false);
                // The hidden hand is parked back on the item.
                handTrans.position = itemTrans.position;
				handInitPos = handTrans.localPosition;
			}
		}
	}

	/// <summary>
	/// Waits half a phase, then shows and hides the circle TipCount times. With time 0.5 and 3
	/// tips, that is 0.25 + 3 × 1 = 3.25 s.
	/// </summary>
	IEnumerator StartTip()
	{
		if (circleTrans != null) {
					yield return new WaitForSeconds (time/2);
					
			for (int i = 0; i < TipCount; i++) {
				circleTrans.gameObject.SetActive (true);
				yield return new WaitForSeconds (time);
				circleTrans.gameObject.SetActive (false);
				yield return new WaitForSeconds (time);

			}
        }
	}

	/// <summary>
	/// Each cycle lasts 2 × time. The arrow slides to targetPos and back. The hand moves to a point
	/// offset (23, -80) from the circle in its parent's space and hides halfway through the return.
	/// A present hand therefore needs the circle child as well.
	/// </summary>
	IEnumerator StartArrow()
	{
		for (int i = 0; i < TipCount; i++) {
            ArrowTrans.localPosition= arrowInitPos;
            ArrowTrans.gameObject.SetActive (true);
			if (handTrans != null) {
				handTrans.localPosition= handInitPos;
				handTrans.gameObject.SetActive (true);
                Vector3 pos = handTrans.parent.InverseTransformPoint (circleTrans.transform.position);
                pos+=new Vector3(23,-80,0);
                LeanTween.moveLocal (handTrans.gameObject, pos, time).setEase (LeanTweenType.linear);
            }
			LeanTween.moveLocalX (ArrowTrans.gameObject, targetPos, time).setEase (LeanTweenType.linear);
			yield return new WaitForSeconds (time);
            LeanTween.moveLocalX (ArrowTrans.gameObject, arrowInitPos.x, time).setEase (LeanTweenType.linear);
            yield return new WaitForSeconds (time/2);
			if (handTrans != null) {
                handTrans.gameObject.SetActive (false);
            }
			yield return new WaitForSeconds (time/2);
		}
		ArrowTrans.gameObject.SetActive (false);
	}


}
