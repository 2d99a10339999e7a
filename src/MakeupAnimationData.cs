/*
 * Chooses the character's next face animation. Normally it gives two standby clips, then one
 * random pose, and repeats. While SetEnableSwitch(false) is in effect, it gives only standby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MakeupAnimationData : ISceneAnimationData
{
    private List<CCAnimationData> m_PoseData;
    private CCAnimationData m_StandbyData;
    /// <summary>
    /// Standby clips left before the next pose; reset to 2 after each pose.
    /// </summary>
    private int PlaysNum = 2;
    /// <summary>
    /// The last pose index, which keeps two poses in a row from being the same; -1 means no pose
    /// yet.
    /// </summary>
    private int oldIndex = -1;
    private bool back;

    public MakeupAnimationData()
    {
        this.m_StandbyData = new CCAnimationData("face_standby", string.Empty, WrapMode.Once);
        this.m_PoseData = new List<CCAnimationData>();
        this.m_PoseData.Add(new CCAnimationData("face_see", string.Empty, WrapMode.Once));
        this.m_PoseData.Add(new CCAnimationData("face_hi", string.Empty, WrapMode.Once));
        this.m_PoseData.Add(new CCAnimationData("face_sing", string.Empty, WrapMode.Once));
        this.m_PoseData.Add(new CCAnimationData("face_happylook", string.Empty, WrapMode.Once));
        this.m_PoseData.Add(new CCAnimationData("face_nod", string.Empty, WrapMode.Once));
        this.m_PoseData.Add(new CCAnimationData("face_no", string.Empty, WrapMode.Once));
        this.m_PoseData.Add(new CCAnimationData("face_look", string.Empty, WrapMode.Once));
    }

    public CCAnimationData GetNextAnimData()
    {
        // From the start the calls give standby (2 to 1), standby (1 to 0), then a pose (reset to
        // 2), and repeat. While back is true, PlaysNum is not touched, so the count resumes where
        // it stopped.
        if (back)
        {
            return m_StandbyData;
        } else if (PlaysNum > 0)
        {
            PlaysNum--;
            return m_StandbyData;
        } else if (PlaysNum <= 0)
        {
            PlaysNum = 2;
            return m_PoseData[getRandomIndex()];
        }


        return m_StandbyData;
    }

    private int getRandomIndex()
    {
        // Random.Range with ints excludes the maximum, so with seven poses num is 0 to 6. The
        // method redraws by recursion until num differs from the previous pose.
        int num = UnityEngine.Random.Range(0, m_PoseData.Count);
        if (num != oldIndex)
        {
            oldIndex = num;
            return num;
        }
        return getRandomIndex();
    }

    public void SetEnableSwitch(bool OnOff)
    {
        // Passing false sets back, which holds GetNextAnimData on standby.
        back = !OnOff;
    }
}
