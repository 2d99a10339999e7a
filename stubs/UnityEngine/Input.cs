// Stand-in for UnityEngine.Input: there is no keyboard, mouse or touch screen; keys are never down,
// the pointer rests at the screen's centre and there are no touches.
using System;

namespace UnityEngine
{
    public class Input
    {
        public static bool multiTouchEnabled { get; set; }

        public static Vector3 mousePosition
        {
            get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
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
