/// <summary>
/// Phases of the dance studio scene.
/// </summary>
public enum DanceStudioSceneStatus
{
    DanceStudioSceneStatus_Init,
    DanceStudioSceneStatus_Teaching,
    DanceStudioSceneStatus_Finished
}
