using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Target points (face UV) of a spa step and the indices of those already treated.
/// </summary>
public class SpaFinishData
{
    public List<Vector2> m_PosData;
    public List<int> m_FinishedData = new List<int>();

    public SpaFinishData(params Vector2[] points)
    {
        m_PosData = new List<Vector2>(points);
    }

    public void AddFinished(int index)
    {
        if (!m_FinishedData.Contains(index))
        {
            m_FinishedData.Add(index);
        }
    }

    public bool IsAllFinished()
    {
        return m_FinishedData.Count >= m_PosData.Count;
    }

    public void Clear()
    {
        m_FinishedData.Clear();
    }
}
