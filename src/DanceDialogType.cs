/// <summary>
/// Judge talk bubbles in the contest: before the vote video and at the result.
/// </summary>
public enum DanceDialogType
{
    DanceDialog_DanceVideo,
    DanceDialog_DanceResult,
}
