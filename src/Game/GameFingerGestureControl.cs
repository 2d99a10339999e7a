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
        private static bool IsTouchEnabled
        {
            get { return TallenorMainController.Instance == null || TallenorMainController.Instance.TouchEnable; }
        }

        private void OnFingerDown(FingerDownEvent pEvent)
        {
            if (IsTouchEnabled)
            {
                TallenorRoot.GetInstance<DownEventSignal>().Dispatch(pEvent);
            }
        }

        private void OnFingerUp(FingerUpEvent pEvent)
        {
            if (IsTouchEnabled)
            {
                TallenorRoot.GetInstance<UpEventSignal>().Dispatch(pEvent);
            }
        }

        private void OnDrag(DragGesture pGesture)
        {
            if (IsTouchEnabled)
            {
                TallenorRoot.GetInstance<DragGestureSignal>().Dispatch(pGesture);
            }
        }

        private void OnTwoFingerDrag(DragGesture pGesture)
        {
            if (IsTouchEnabled)
            {
                TallenorRoot.GetInstance<TwoFingerDragGestureSignal>().Dispatch(pGesture);
            }
        }

        private void OnPinch(PinchGesture pGesture)
        {
            if (IsTouchEnabled)
            {
                TallenorRoot.GetInstance<PinchGestureSignal>().Dispatch(pGesture);
            }
        }

        private void OnTap(TapGesture pGesture)
        {
            if (IsTouchEnabled)
            {
                TallenorRoot.GetInstance<TapGestureSignal>().Dispatch(pGesture);
            }
        }
    }
}
