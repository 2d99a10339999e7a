// Stand-in for UnityEngine.Input: there is no keyboard, mouse or touch screen; keys are never down,
// the pointer is where the host puts it (EngineHost.PointerPosition) and there are no touches.
using System;

namespace UnityEngine
{
    public class Input
    {
        public static bool multiTouchEnabled { get; set; }

        public static Vector3 mousePosition
        {
            get { return EngineHost.PointerPosition; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds: there are no touches.");
        }
    }
}
