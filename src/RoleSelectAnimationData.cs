using UnityEngine;

/// <summary>
/// Idle of a character in the role selection: random_count standby clips, then the alternate
/// standby, then two standby clips again. Different start counts keep the characters out of step.
/// </summary>
public class RoleSelectAnimationData : ISceneAnimationData
{
    public int random_count = 2;

    private CCAnimationData m_Standby = new CCAnimationData("du_standby", string.Empty, WrapMode.Once);
    private CCAnimationData m_Pose = new CCAnimationData("du_standby1", string.Empty, WrapMode.Once);

    public CCAnimationData GetNextAnimData()
    {
        if (random_count <= 0)
        {
            random_count = 2;
            return m_Pose;
        }
        random_count--;
        return m_Standby;
    }
}
