/*
 * Hands out contest stand-by animations one at a time, in a fixed repeating order. The
 * constructor's index picks one of three seven-entry orders. Each order alternates the non-looping
 * stand-by clip with the three numbered clips, in a different sequence. GetNextAnimData takes
 * entries from the front and removes them. When the list is empty it rebuilds the same order,
 * reading the clips again from the ContestData instance held by TallenorRoot.
 */
using System.Collections.Generic;
using System.Linq;
using ZenmeNia;
using UnityEngine;

public class ContestPoseAnimData : ISceneAnimationData
{
    List<CCAnimationData> m_basicData;
    //pose数组的数据
    List<CCAnimationData> m_PoseData;
    int random_count;

    /// <summary>
    /// Starts at -1, so the first draw in getRandomIndex is accepted whatever index it gives.
    /// </summary>
    int oldIndex = -1;
    int animationList;

    public ContestPoseAnimData(int index)
    {
        // Kept so that every later refill rebuilds the same order the constructor chose.
        animationList = index;
        InitAnimList(animationList);
    }

    /// <summary>
    /// Index 1 puts 03, 02, 01 between the non-looping clips, and index 2 puts 01, 03, 02. Any
    /// other value, including 0 or a negative number, gives 02, 01, 03. Each call replaces
    /// m_PoseData with a new list.
    /// </summary>
    public void InitAnimList(int index)
    {
        if (index == 1)
        {
            m_PoseData = new List<CCAnimationData>() {
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy03,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy02,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy01,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop
            };
        }
        else if (index == 2)
        {
            m_PoseData = new List<CCAnimationData>() {
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy01,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy03,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy02,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop
            };
        }
        else
        {
            m_PoseData = new List<CCAnimationData>() {
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy02,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy01,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy03,
                TallenorRoot.GetInstance<ContestData>().ContestStandBy_NoLoop
            };
        }

    }


    public CCAnimationData GetNextAnimData()
    {
        // After seven calls the list is empty, so the eighth call refills it and the cycle starts
        // again from the non-looping clip.
        if (m_PoseData.Count == 0 || m_PoseData == null)
        {
            InitAnimList(animationList);
        }

        //播放数组首位的动画资源
        CCAnimationData result = m_PoseData[0];
        //随后删除数组首位动画资源
        m_PoseData.RemoveAt(0);

        //最后返回
        return result;
    }

    /// <summary>
    /// Draws an index in 0 to Count-1 and recurses until the draw differs from the previous result,
    /// which it then stores in oldIndex.
    /// </summary>
    private int getRandomIndex()
    {
        int result = UnityEngine.Random.Range(0, m_PoseData.Count);

        if (result != oldIndex)
        {
            oldIndex = result;
            return result;
        }
        return getRandomIndex();
    }
}
