using UnityEngine;

/// <summary>
/// Idle of the character in the hiphop dress-up room: the hiphop standby clip in a loop.
/// </summary>
public class DressupHiphopAnimationData : ISceneAnimationData
{
    private CCAnimationData m_Standby = new CCAnimationData("du_hiphop_standby", string.Empty, WrapMode.Loop);

    public CCAnimationData GetNextAnimData()
    {
        return m_Standby;
    }
}
