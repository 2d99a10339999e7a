// Stands in for the FingerGestures library's tap gesture: the tap is where the host puts the pointer.
using UnityEngine;

public class TapGesture
{
    /// <summary>Screen position of the tap.</summary>
    public Vector2 Position { get { return EngineHost.PointerPosition; } }
}
