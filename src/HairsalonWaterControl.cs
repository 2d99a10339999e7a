/*
 * Passes pointer input on to every HairsalonWaterItem child for the foam, rinse and wiping steps.
 * Start collects the items and the parent HairSalonRoleControl. Each method then hands the
 * position to every item, except ShowPao, which stops at the first item that reports new foam.
 * RemoveDropWater also hides the head water drop whose index an item reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class HairsalonWaterControl : MonoBehaviour
{
    List<HairsalonWaterItem> m_ItemList;

    HairSalonRoleControl m_RoleControl;


    public int Count
    {
        get
        {
            return m_ItemList.Count;
        }
    }

    private void Start()
    {
        m_ItemList = new List<HairsalonWaterItem>();
        m_ItemList.AddRange(GetComponentsInChildren<HairsalonWaterItem>());

        m_RoleControl = GetComponentInParent<HairSalonRoleControl>();
    }

    public bool ShowPao(Vector3 positon, int shampooId, System.Action onShow)
    {
        foreach (var item in m_ItemList)
        {
            // Returns on the first item that finishes showing foam during this call, so at most
            // one item completes per call.
            bool isPao = item.ShowPaoHit(positon, shampooId, onShow);
            if(isPao)
            {
                return true;
            }
        }


        return false;
    }

    public void RemovePao(Vector3 positon, System.Action onClear)
    {
        foreach (var item in m_ItemList)
        {
            item.ClearPaoHit(positon, onClear);
        }
    }

    public void AddDropWater()
    {
        foreach (var item in m_ItemList)
        {
            item.AddDropWater();
        }
    }

    public void StopWaterShake()
    {
        foreach(var item in m_ItemList)
        {
            item.StopWaterShake();
        }
    }

    public void RemoveDropWater(Vector3 positon, System.Action onClear)
    {
        foreach (var item in m_ItemList)
        {
            int index;
            item.ClearWaterHit(positon, out index, onClear);
            // An item reports its index only on the call that completes its wipe and reports -1
            // otherwise; HeadWater comes from AddMoveWater, which must have run.
            if(index != -1)
            {
                // 移出头上的水
                m_RoleControl.HeadWater.HideByIndex(index);
            }
        }
    }
}
