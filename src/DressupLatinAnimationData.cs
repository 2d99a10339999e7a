using UnityEngine;

/// <summary>
/// Idle of the character in the latin dress-up room: the latin standby clip in a loop.
/// </summary>
public class DressupLatinAnimationData : ISceneAnimationData
{
    private CCAnimationData m_Standby = new CCAnimationData("du_latin_standby", string.Empty, WrapMode.Loop);

    public CCAnimationData GetNextAnimData()
    {
        return m_Standby;
    }
}
