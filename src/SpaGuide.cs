/*
 * Shows one icon per spot and hides the icons whose indices are in the given list; a null list
 * leaves all icons unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaGuide : MonoBehaviour
{
    [SerializeField] private List<GameObject> m_Icons;

    public void InitState(List<int> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (var icon in m_Icons)
        {
            icon.SetActive(true);
        }
        foreach (var index in list)
        {
            // Every index in the list must be within m_Icons.
            m_Icons[index].SetActive(false);
        }
    }
}
