/*
 * Plain records for the stage designer: sorted categories, each with a stage type and the items it
 * offers.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;

public class StageCateData
{
    public int orderIndex;
    public StageType curStageType;
    public string cateId = "None";
    public string uiPrefab = "StageDesignCateButton";
    public string uiContentNormal = string.Empty;
    public string uiContentFocus = string.Empty;

    public List<StageItemData> itemDataList = new List<StageItemData>();
}

public class StageItemData
{
    public StageType curStageType;
    public ZenmeNia.TallenorLockType lockType;
    public int price;
    /// <summary>
    /// StageDesignItemButton.InitInfo overwrites this with the button's generated name.
    /// </summary>
    public string itemId = "None";
    public string uiPrefab = "StageDesignItemButton";
    public string uiContent = string.Empty;
    public string instancePrefab = string.Empty;
}
