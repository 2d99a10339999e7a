using UnityEngine;

/// <summary>
/// Idle clips of the spa client: the standby clip, again and again; eye closing and opening are
/// played directly by SpaCharacterControl.
/// </summary>
public class SpaAnimationData : ISceneAnimationData
{
    public CCAnimationData GetNextAnimData()
    {
        return SpaData.Instance.CA_Spa_Standby;
    }
}
