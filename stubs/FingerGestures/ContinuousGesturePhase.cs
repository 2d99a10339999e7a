// Stands in for the FingerGestures library's phase of a continuous gesture (drag, pinch).
// Finished is another name for Ended: the scripts use both for the end of a gesture.
public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Ended,
    Finished = Ended
}
