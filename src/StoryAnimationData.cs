/*
 * Chooses the next looping animation for a story character and mixes in talk poses when they are
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryAnimationData : ISceneAnimationData
{
    private List<CCAnimationData> m_basicData;
    private List<CCAnimationData> m_PoseData;

    private bool m_PoseEnable;

    private int random_count = 2;
    private int oldIndex = -1;

    public StoryAnimationData()
    {
        m_basicData = new List<CCAnimationData>()
        {
            new CCAnimationData("intro_talk_standby", string.Empty, WrapMode.Loop),
        };

        m_PoseData = new List<CCAnimationData>()
        {
            new CCAnimationData("intro_talk_speak", string.Empty, WrapMode.Loop),
        };
    }

    /// <summary>
    /// With poses on, the counter starts at 2 and gives basic, basic, then a pose, then resets to
    /// 2. For example, call one takes it from 2 to 1, call two from 1 to 0, and call three returns
    /// a pose. SetPoseEnable does not reset the counter. Both lists must be non-empty.
    /// </summary>
    public CCAnimationData GetNextAnimData()
    {
        if (!m_PoseEnable)
        {
            var index = UnityEngine.Random.Range(0, m_basicData.Count);

            return m_basicData[index];
        }

        if (random_count <= 0)
        {
            random_count = 2;
            var index = UnityEngine.Random.Range(0, m_PoseData.Count);

            return m_PoseData[index];
        }
        else
        {
            random_count--;
            var index = UnityEngine.Random.Range(0, m_basicData.Count);

            return m_basicData[index];
        }
    }

    public void SetPoseEnable(bool enable)
    {
        m_PoseEnable = enable;
    }
}
