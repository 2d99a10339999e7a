/*
 * A piece that the player drags onto a target slot. While the pointer is down the piece is drawn
 * enlarged. During a drag it follows the pointer at a fixed screen offset, and each drag event
 * raycasts from that point to test whether targetTrans was hit. On a hit it spawns a star particle
 * at the target, plays one of three random sounds, shows the target's image, hides itself and
 * invokes OnDragSuccess. Releasing without a hit puts the piece back at the pose captured in
 * OnEnable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class ClinicPieceDragItemView : TabTale.GameView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler

{
    Vector3 initScale;
    [HideInInspector]
    public Vector3 startPos;
    public Transform targetTrans;
    public Action OnDragSuccess;
    private Camera UICamera;

    /// <summary>
    /// Cleared after a successful placement, so later drag events no longer move the piece.
    /// OnEnable sets it again.
    /// </summary>
    private bool isCanDrag = true;

    [Inject]
    public TabTale.SoundManager soundManager { get; set; }

    private string mParName = "Particle_star_SpliceBone";

    private string mSpliceBoneAllName = "Particle_star_SpliceBone_All";
    protected override void OnEnable()
    {
        base.OnEnable();
        if (UICamera == null)
        {
            // The camera comes from the parent Canvas and is looked up only once.
            UICamera = this.GetComponentInParent<Canvas>().worldCamera;

        }
        isCanDrag = true;
        // The resting scale and position are captured on every enable. The piece returns to
        // wherever it sat when last enabled.
        initScale = transform.localScale;
        startPos = transform.localPosition;
        // The target's image stays hidden until the piece is placed on it.
        targetTrans.GetComponent<UnityEngine.UI.Image>().enabled = false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isCanDrag)
        {
            transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        }
        
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = initScale;
        transform.localPosition = startPos;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isCanDrag)
        {
            transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        }
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The screen offset (-85, 85) is used both for placing the piece and for the ray, so hits
        // are tested at the point where the piece is drawn.
        Vector2 offset = new Vector2(-85, 85);
        if (isCanDrag)
        {
            transform.position = UICamera.ScreenToWorldPoint(eventData.position + offset);
            Ray ray = UICamera.ScreenPointToRay(eventData.position + offset);
            // Only 3D physics colliders within 1000 units are reported, so targetTrans needs such
            // a collider for a placement to register.
            var hits = Physics.RaycastAll(ray, 1000f);

            List<RaycastHit> hitObjs = new List<RaycastHit>(hits);

            foreach (var item in hitObjs)
            {
                if (item.transform != null && item.transform == targetTrans)
                {
                    GameObject go = Instantiate(Resources.Load(mParName, typeof(GameObject))) as GameObject;
                    go.transform.SetParent(targetTrans.parent);
                    go.transform.localPosition = targetTrans.localPosition;
                    go.transform.localScale = Vector3.one;
                    // The integer overload excludes the upper bound, so the roll is 1, 2 or 3 and
                    // each sound has the same chance.
                    switch (UnityEngine.Random.Range(1, 4))
                    {
                        case 1:
                            ZenmeNia.TallenorAudio.PlaySound("sfx/hospital_10_bone_a",false);
                            break;
                        case 2:
                            ZenmeNia.TallenorAudio.PlaySound("sfx/hospital_11_bone_b",false);
                            break;
                        case 3:
                            ZenmeNia.TallenorAudio.PlaySound("sfx/hospital_12_bone_c",false);
                            break;
                    }
                    isCanDrag = false;
                    targetTrans.GetComponent<UnityEngine.UI.Image>().enabled = true;
                    gameObject.SetActive(false);
                    // The pose is reset after deactivation, so a later OnEnable captures the start
                    // pose rather than the drag position.
                    transform.localPosition = startPos;
                    transform.localScale = initScale;

                    if (OnDragSuccess != null)
                    {
                        OnDragSuccess();
                    }

                }
            }


        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isCanDrag)
        {
            transform.localScale = initScale;
            transform.localPosition = startPos;
        }
        
    }
}
