// Stands in for the FingerGestures library's tap gesture: a plain holder of what the input code sets.
using UnityEngine;

public class TapGesture
{
    /// <summary>Screen position of the tap.</summary>
    public Vector2 Position { get; }
}
