/// <summary>
/// Moments of a dance battle at which an emoji can be shown.
/// </summary>
public enum EmojiOpportunity
{
    OnEffect,
    AfterPlayerShowEmoji,
    Fountain,
    AfterEachDanceMove,
    AfterDance,
    OpponentProvoke,
    FinalWin,
    FinalLose
}
