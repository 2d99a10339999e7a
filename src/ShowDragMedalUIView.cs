/*
 * Makes a UI medal draggable and reports when it reaches a target. A press scales the medal to 0.4
 * and a release scales it back to 0.3. Both report their state through `OnPressCallBack`. While
 * dragging, the medal follows the pointer; once it enters a rectangle around `targetPoint`, it
 * hides itself by zero scale and fires `OnDrageToTarget` once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using TabTale;

public class ShowDragMedalUIView : GameView, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Full width and height of the hit rectangle in `targetPoint`'s local units; the default
    /// accepts offsets within ±50 on each axis.
    /// </summary>
    public Vector2 triggerVec = new Vector2(100, 100);
    public Transform targetPoint;
    public Vector3 offsetPos = new Vector3(-50f, 50f, 0);

    private Vector3 recordPos = Vector3.zero;
    private Camera uiCamera;
    private EventSystem uiEventSystem;
    public Action OnDrageToTarget;
    public Action<bool> OnPressCallBack;

    protected override void Start()
    {
        base.Start();
        // Takes the camera from a parent, so this view must sit under an object that has a
        // `Camera`.
        uiCamera = GetComponentInParent<Camera>();
        uiEventSystem = EventSystem.current;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 0.4f;
        if (OnPressCallBack != null)
        {
            OnPressCallBack(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A zero scale marks a medal already delivered, so a release must not make it visible
        // again.
        if (transform.localScale != Vector3.zero)
        {
            transform.localScale = Vector3.one * 0.3f;
        }
        if (OnPressCallBack != null)
        {
            OnPressCallBack(false);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = uiCamera.ScreenToWorldPoint(eventData.position);
        // The offset is applied in the medal's own space, so the current scale (0.4 while pressed)
        // also scales it.
        transform.position = transform.TransformPoint(offsetPos);
        // Expressing the position in `targetPoint`'s local space makes the hit test an
        // axis-aligned box check around the target.
        Vector3 targetvec = targetPoint.InverseTransformPoint(transform.position);
        if (Mathf.Abs(targetvec.x) < Mathf.Abs(triggerVec.x * 0.5f) && Mathf.Abs(targetvec.y) < Mathf.Abs(triggerVec.y * 0.5f))
        {
            uiEventSystem.enabled = false;
            transform.localScale = Vector3.zero;
            uiEventSystem.enabled = true;
            if (OnDrageToTarget != null)
            {
                OnDrageToTarget();
                // Clearing the callback makes delivery fire only once, even though dragging can
                // keep landing inside the box.
                OnDrageToTarget = null;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // When a drag ends, the medal snaps back to its local origin; a delivered medal stays
        // invisible because its scale is zero.
        transform.localPosition = Vector3.zero;
    }
}
