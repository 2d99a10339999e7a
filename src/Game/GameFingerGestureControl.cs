using strange.extensions.signal.impl;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Receives the finger-gesture events on the start module's object and passes each on as the
    /// matching signal, so scenes can listen for touches. Nothing is passed on while touch is off.
    /// </summary>
    public class GameFingerGestureControl : MonoBehaviour
    {
        private void OnFingerDown(FingerDownEvent pEvent)
        {
            Pass<DownEventSignal, FingerDownEvent>(pEvent);
        }

        private void OnFingerUp(FingerUpEvent pEvent)
        {
            Pass<UpEventSignal, FingerUpEvent>(pEvent);
        }

        private void OnDrag(DragGesture pGesture)
        {
            Pass<DragGestureSignal, DragGesture>(pGesture);
        }

        private void OnTwoFingerDrag(DragGesture pGesture)
        {
            Pass<TwoFingerDragGestureSignal, DragGesture>(pGesture);
        }

        private void OnPinch(PinchGesture pGesture)
        {
            Pass<PinchGestureSignal, PinchGesture>(pGesture);
        }

        private void OnTap(TapGesture pGesture)
        {
            Pass<TapGestureSignal, TapGesture>(pGesture);
        }

        private static void Pass<TSignal, T>(T pEvent) where TSignal : Signal<T>
        {
            if (TallenorMainController.Instance == null || TallenorMainController.Instance.TouchEnable)
            {
                TallenorRoot.GetInstance<TSignal>().Dispatch(pEvent);
            }
        }
    }
}
