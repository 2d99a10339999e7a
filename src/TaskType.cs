/// <summary>
/// What a mission step asks for: entering a scene, completing it, or completing it with enough stars.
/// </summary>
public enum TaskType
{
    SceneEnter,
    SceneComplete,
    GetStar
}
