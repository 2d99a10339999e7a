/// <summary>
/// Steps of a dance contest, in play order.
/// </summary>
public enum ContestStep
{
    None,
    SelectCamp,
    DesignStage,
    DesignDance,
    PlayDance,
    SaveVideo,
    ViewVideo,
    ShowFinalScore
}
