/*
 * Supplies the next face animation clip: two standby clips, then one random pose, then the cycle
 * repeats, and a pose never follows itself. SetEnableSwitch(false) locks the sequence to the
 * standby clip.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ShapingAnimationData : ISceneAnimationData
{
    private CCAnimationData m_StandbyData;
    private List<CCAnimationData> m_PoseData;
    bool back;
    int PlaysNum = 2;
    int oldIndex = -1;

    public ShapingAnimationData()
    {
        m_StandbyData = new CCAnimationData("face_standby", string.Empty, WrapMode.Once);
        m_PoseData = new List<CCAnimationData>()
        {
             new CCAnimationData("face_see",string.Empty,WrapMode.Once),
             new CCAnimationData("face_hi",string.Empty,WrapMode.Once),
             new CCAnimationData("face_sing",string.Empty,WrapMode.Once),
             new CCAnimationData("face_happylook",string.Empty,WrapMode.Once),
             new CCAnimationData("face_nod",string.Empty,WrapMode.Once),
             new CCAnimationData("face_no",string.Empty,WrapMode.Once),
             new CCAnimationData("face_look",string.Empty,WrapMode.Once),
        };
    }

    public CCAnimationData GetNextAnimData()
    {
        if (back)
        {
            return m_StandbyData;
        }
        // PlaysNum starts at 2, so calls one and two return standby as the count goes 2 to 1 to 0,
        // and call three returns a pose and resets the count to 2.
        if (PlaysNum > 0)
        {
            PlaysNum--;
            return m_StandbyData;
        }
        else if (PlaysNum <= 0)
        {
            PlaysNum = 2;
            int toDoIndex = getRandomIndex();
            return m_PoseData[toDoIndex];
        }
        return m_StandbyData;
    }

    int getRandomIndex()
    {
        // Draws again until the result differs from the last pose index; with seven poses, a
        // repeat is rejected each time it comes up.
        int rIndex = UnityEngine.Random.Range(0, m_PoseData.Count);
        if (oldIndex != rIndex)
        {
            oldIndex = rIndex;
            return rIndex;
        }
        else
        { 
           return getRandomIndex();
        }
    }
    public void SetEnableSwitch(bool OnOff)
    {
        back = !OnOff;
    }
}
