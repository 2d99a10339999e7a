/*
 * Chooses the next idle clip for the clinic character. With poses enabled, calls run pose, basic,
 * basic, pose, and so on. No pose repeats the one before it. With poses disabled, only basic clips
 * are returned.
 */
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

public class ClinicAnimationData : ISceneAnimationData
{
    List<CCAnimationData> m_basicData;
    List<CCAnimationData> m_PoseData;

    /// <summary>
    /// Counts the basic clips still due before the next pose. It starts at 0, so the first call
    /// returns a pose.
    /// </summary>
    int random_count;

    bool m_PoseEnable = true;
    int oldIndex = -1;

    public ClinicAnimationData()
    {
        m_basicData = new List<CCAnimationData>()
        {
            new CCAnimationData("clinic_standby01",string.Empty,WrapMode.Once),
        };
        m_PoseData = new List<CCAnimationData>()
        {
            new CCAnimationData("clinic_standby02","voice/player@clinic_standby02",WrapMode.Once),
            new CCAnimationData("clinic_smile",string.Empty,WrapMode.Once),
        };
    }

    public CCAnimationData GetNextAnimData()
    {
        int index = 0;

        if (m_PoseEnable==false)
        {
            index = Random.Range(0, m_basicData.Count);
            return m_basicData[index];
        }
        if (random_count <= 0)
        {
            // After a pose, the next two calls take the decrement path and return basic clips.
            random_count = 2;
            index = getRandomIndex();
            return m_PoseData[index];
        }
        random_count--;
        index = Random.Range(0, m_basicData.Count);
            return m_basicData[index];
    }

    /// <summary>
    /// Keeps drawing until the index differs from the last pose returned, so with the two poses
    /// here they alternate.
    /// </summary>
    int getRandomIndex()
    {
        int temp = Random.Range(0, m_PoseData.Count);
        if (temp != oldIndex)
        {
            oldIndex = temp;
            return temp;
        }
        return getRandomIndex();

    }

    public void SetPoseEnable(bool enable)
    {
        m_PoseEnable = enable;
    }

}
