using UnityEngine;

/// <summary>
/// Idle of the cover-shoot model: the aiming standby clip in a loop.
/// </summary>
public class CoverShootAnimData : ISceneAnimationData
{
    private CCAnimationData m_Standby = new CCAnimationData("du_standby1", string.Empty, WrapMode.Loop);

    public CCAnimationData GetNextAnimData()
    {
        return m_Standby;
    }
}
