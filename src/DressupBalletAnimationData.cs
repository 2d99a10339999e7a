using UnityEngine;

/// <summary>
/// Idle of the character in the ballet dress-up room: the ballet standby clip in a loop.
/// </summary>
public class DressupBalletAnimationData : ISceneAnimationData
{
    private CCAnimationData m_Standby = new CCAnimationData("du_ballet_standby", string.Empty, WrapMode.Loop);

    public CCAnimationData GetNextAnimData()
    {
        return m_Standby;
    }
}
