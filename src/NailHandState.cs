/// <summary>
/// Pose of the hand in the nail salon.
/// </summary>
public enum NailHandState
{
    Close,
    Open
}
