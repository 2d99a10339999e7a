// Stands in for the FingerGestures library's drag gesture: a plain holder of what the input code sets;
// the finger is where the host puts the pointer.
using UnityEngine;

public class DragGesture
{
    public ContinuousGesturePhase Phase { get; }

    /// <summary>Screen movement since the previous update.</summary>
    public Vector2 DeltaMove { get; }

    /// <summary>Screen position of the finger.</summary>
    public Vector2 Position { get { return EngineHost.PointerPosition; } }
}
