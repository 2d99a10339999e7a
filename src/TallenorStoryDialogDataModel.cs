/*
 * Plain settings holder for one story dialog. It records which prefab to load and where to place
 * it and its text, which texts and head icon to show, and how tips, auto-close, the mask and close
 * clicks behave.
 */
using Game;
using UnityEngine;

public class TallenorStoryDialogDataModel
{
    public Vector3 itemRootPosition = Vector3.zero;
    public Vector3 TextRootPosition = Vector3.zero;
    public string ItemPerfabPath;
    /// <summary>
    /// Defaults to one empty string instead of an empty array, so a model built without texts still
    /// has one entry.
    /// </summary>
    public string[] contentTexts = {string.Empty};
    public string headIconPath = string.Empty;

    public bool tipEnable;
    public float tipDelayTime = 4f;
    public bool buttonEnable;

    public bool autoClose;
    public float autoCloseTime = 8f;

    // ShowMask
    public bool canClickMaskClose = true;
    public bool hasMask = true;

    public string name = string.Empty;

    public bool backEvent = true;

    public bool canClickDialogClose = true;

    public GameRoleID gameRoleID;

    public bool isUIRole = true;
    public StoryPerfabType ItemPerfabType;
}
