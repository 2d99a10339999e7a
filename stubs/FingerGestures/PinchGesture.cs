// Stands in for the FingerGestures library's pinch gesture: a plain holder of what the input code sets.
public class PinchGesture
{
    public ContinuousGesturePhase Phase { get; }

    /// <summary>Change of the distance between the two fingers since the previous update.</summary>
    public float Delta { get; }
}
