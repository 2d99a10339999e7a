/*
 * Returns a randomly chosen entry from m_basicData on each call, with repeats allowed. The
 * constructor creates that list empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class ContestWinerAnimData : ISceneAnimationData {

    List<CCAnimationData> m_basicData;
    //pose数组的数据
    List<CCAnimationData> m_PoseData;
    int random_count;
    int oldIndex = -1;

    public ContestWinerAnimData()
    {
        m_basicData = new List<CCAnimationData>();
    }

    public CCAnimationData GetNextAnimData()
    {
        // The integer Range overload excludes its upper bound, so the index stays below Count.
        int index = UnityEngine.Random.Range(0, m_basicData.Count);
        CCAnimationData result = m_basicData[index];

        return result;
    }
}
