/// <summary>
/// A scene's sequence of character animations, handed out one at a time.
/// </summary>
public interface ISceneAnimationData
{
    CCAnimationData GetNextAnimData();
}
