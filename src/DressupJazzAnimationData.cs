using UnityEngine;

/// <summary>
/// Idle of the character in the jazz dress-up room: the jazz standby clip in a loop.
/// </summary>
public class DressupJazzAnimationData : ISceneAnimationData
{
    private CCAnimationData m_Standby = new CCAnimationData("du_jazz_standby", string.Empty, WrapMode.Loop);

    public CCAnimationData GetNextAnimData()
    {
        return m_Standby;
    }
}
