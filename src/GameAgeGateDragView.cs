/*
 * Forwards a UI element's pointer click and drag callbacks as strange signals, so other code can
 * react without implementing the event-system interfaces itself. A drag sets a flag that swallows
 * the click the event system may send at the end of that drag. Every signal loses its listeners
 * when the view unregisters.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;
using ZenmeNia;
using TabTale;

public class GameAgeGateDragView : GameView,
IPointerClickHandler,
IBeginDragHandler,
IDragHandler,
IEndDragHandler
{
    public int targetAge;
    /// <summary>
    /// Set by OnBeginDrag and cleared by the next OnPointerClick, which it swallows. It stays true
    /// until a click arrives.
    /// </summary>
    private bool haveDraged = false;
    public bool enableClick = true;

    public Signal<GameObject> onClickSignal = new Signal<GameObject>();
    public Signal<PointerEventData> onBeginDragSignal = new Signal<PointerEventData>();
    public Signal<PointerEventData> onDragSignal = new Signal<PointerEventData>();
    public Signal<PointerEventData> onEndDragSignal = new Signal<PointerEventData>();

    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        onClickSignal.RemoveAllListeners();
        onBeginDragSignal.RemoveAllListeners();
        onDragSignal.RemoveAllListeners();
        onEndDragSignal.RemoveAllListeners();
        base.OnUnRegister();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (haveDraged)
        {
            haveDraged = false;
            return;
        }
        // The drag check runs first, so a disabled click still clears the drag flag.
        if (!enableClick)
        {
            return;
        }
        onClickSignal.Dispatch(gameObject);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        haveDraged = true;
        onBeginDragSignal.Dispatch(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        onDragSignal.Dispatch(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDragSignal.Dispatch(eventData);
    }
}
