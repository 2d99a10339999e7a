/*
 * Static factory that builds story dialog data models with preset prefab names, anchor positions
 * and timings. The General methods set the layout for each side. Left bubbles keep autoClose
 * false, while right and top bubbles close after 5 seconds and enable the tip after 2. Character
 * methods choose left or right through RoleData, attach a fixed head icon path and a display name,
 * and can override the text offset. The role-ID overloads set isUIRole false, and the head-path
 * overloads leave it true.
 */
using Game;
using UnityEngine;

public static class TallenorStoryDialogDB
{
    #region General

    /// <summary>
    /// Left bubble with a head icon path. autoClose keeps its false default, so this bubble does
    /// not close by itself.
    /// </summary>
    public static TallenorStoryDialogDataModel GeneralLeft(string pHeadPath, string[] pTexts)
    {
        var m = new TallenorStoryDialogDataModel();
        m.headIconPath = pHeadPath;
        m.contentTexts = pTexts;
        m.ItemPerfabType = StoryPerfabType.Left;
        m.isUIRole = true;
        m.ItemPerfabPath = "StoryDialogLeft";
        m.itemRootPosition = new Vector2(-410, 140);
        m.TextRootPosition = new Vector2(120, 50);
        return m;
    }

    /// <summary>
    /// Same layout as the path overload, but the speaker comes from gameRoleID and headIconPath
    /// stays at its empty default.
    /// </summary>
    public static TallenorStoryDialogDataModel GeneralLeft(GameRoleID pRoleId, string[] pTexts)
    {
        var m = new TallenorStoryDialogDataModel();
        m.gameRoleID = pRoleId;
        m.contentTexts = pTexts;
        m.isUIRole = false;
        m.ItemPerfabType = StoryPerfabType.Left;
        m.ItemPerfabPath = "StoryDialogLeft";
        m.itemRootPosition = new Vector2(-410, 140);
        m.TextRootPosition = new Vector2(120, 50);
        return m;
    }

    /// <summary>
    /// Right bubble that closes itself after 5 seconds and enables the tip after 2 seconds,
    /// replacing the model's defaults of 8 and 4.
    /// </summary>
    public static TallenorStoryDialogDataModel GeneralRight(string pHeadPath, string[] pTexts)
    {
        var m = new TallenorStoryDialogDataModel();
        m.headIconPath = pHeadPath;
        m.contentTexts = pTexts;
        m.ItemPerfabType = StoryPerfabType.Right;
        m.ItemPerfabPath = "StoryDialogRight";
        m.itemRootPosition = new Vector2(356, 208);
        m.TextRootPosition = new Vector2(-21, -35);

        m.autoClose = true;
        m.autoCloseTime = 5;
        m.tipEnable = true;
        m.tipDelayTime = 2f;

        return m;
    }

    public static TallenorStoryDialogDataModel GeneralRight(GameRoleID pRoleId, string[] pTexts)
    {
        var m = new TallenorStoryDialogDataModel();
        m.gameRoleID = pRoleId;
        m.contentTexts = pTexts;
        m.isUIRole = false;
        m.ItemPerfabType = StoryPerfabType.Right;
        m.ItemPerfabPath = "StoryDialogRight";
        m.itemRootPosition = new Vector2(356, 208);
        m.TextRootPosition = new Vector2(-21, -35);

        m.autoClose = true;
        m.autoCloseTime = 5;
        m.tipEnable = true;
        m.tipDelayTime = 2f;

        return m;
    }

    /// <summary>
    /// ItemPerfabType and TextRootPosition are not set, so they keep the enum's default value and
    /// Vector3.zero.
    /// </summary>
    public static TallenorStoryDialogDataModel GeneralTop(string pHeadPath, string[] pTexts)
    {
        var m = new TallenorStoryDialogDataModel();
        m.headIconPath = pHeadPath;
        m.contentTexts = pTexts;
        m.ItemPerfabPath = "StoryDialogTop";
        m.itemRootPosition = new Vector3(-21, 509, 0);
        m.autoClose = true;
        m.autoCloseTime = 5;
        m.tipEnable = true;
        m.tipDelayTime = 2f;
        return m;
    }

    /// <summary>
    /// Sets only the prefab, icon and texts; position, timing and mask all come from the model's
    /// defaults.
    /// </summary>
    public static TallenorStoryDialogDataModel GeneralBottom(string pHeadPath, string[] pTexts)
    {
        var m = new TallenorStoryDialogDataModel();
        m.headIconPath = pHeadPath;
        m.contentTexts = pTexts;
        m.ItemPerfabPath = "StoryDialogBottom";
        return m;
    }

    #endregion

    #region  Story

    /// <summary>
    /// Any type other than Left, including a value that is neither Left nor Right, gets the
    /// right-side layout.
    /// </summary>
    private static TallenorStoryDialogDataModel RoleData(string pHeadName, StoryPerfabType pType, string[] pTexts)
    {
        TallenorStoryDialogDataModel retM;
        
        if (pType == StoryPerfabType.Left)
        {
            retM = GeneralLeft(pHeadName, pTexts);
        }
        else
        {
            retM = GeneralRight(pHeadName, pTexts);
        }
        return retM;
    }

    public static TallenorStoryDialogDataModel CaptainData(StoryPerfabType pType, string[] pTexts)
    {
        var m = RoleData("StoryCaptain", pType, pTexts);
        m.name = "Kim";
        return m;
    }

    /// <summary>
    /// Replaces the shared text offset for each side; for example, left moves from (120, 50) to
    /// (-65, 10). A type that is neither Left nor Right keeps the right layout's (-21, -35).
    /// </summary>
    public static TallenorStoryDialogDataModel MeanData(StoryPerfabType pType, string[] pTexts)
    {
        var m = RoleData("StoryMean", pType, pTexts);
        if (pType == StoryPerfabType.Left)
        {
            m.TextRootPosition = new Vector2(-65, 10);
        }
        else if (pType == StoryPerfabType.Right)
        {
            m.TextRootPosition = new Vector2(-75, 35);
        }

        m.name = "Harper";

        return m;
    }

    public static TallenorStoryDialogDataModel JudgeData(StoryPerfabType pType, string[] pTexts)
    {
        var m = RoleData("StoryJudge", pType, pTexts);
        m.name = "Judge";
        return m;
    }
    
    /// <summary>
    /// Built directly instead of through RoleData, so it has no head icon and uses its own DJ
    /// prefabs and positions. hasMask and backEvent are set true here, although both already
    /// default to true.
    /// </summary>
    public static TallenorStoryDialogDataModel IntroDJData(StoryPerfabType pType, string[] pTexts)
    {
        var m = new TallenorStoryDialogDataModel();
        if (pType == StoryPerfabType.Left)
        {
            m.ItemPerfabPath = "StoryDialogDJLeft";
            m.itemRootPosition = new Vector3(89, 573, 0);
        }
        else
        {
            m.ItemPerfabPath = "StoryDialogDJRight";
            m.itemRootPosition = new Vector3(-28, 553, 0);
        }

        m.tipEnable = true;
        m.tipDelayTime = 2f;
        m.hasMask = true;
        m.backEvent = true;
        m.autoClose = true;
        m.autoCloseTime = 5;
        m.contentTexts = pTexts;
        m.name = "Presenter";
        return m;
    }

    public static TallenorStoryDialogDataModel BasketballCaptainData(StoryPerfabType pType, string[] pTexts)
    {
        var m = RoleData("StoryBasketball", pType, pTexts);
        m.name = "Liam";
        return m;
    }

    /// <summary>
    /// No name is assigned, so the display name stays empty.
    /// </summary>
    public static TallenorStoryDialogDataModel CharacterData(StoryPerfabType pType, string[] pTexts)
    {
        var m = RoleData("StoryCharacter", pType, pTexts);
        return m;
    }

    /// <summary>
    /// Top layout with its own icon, moved to a new root and given a text offset that GeneralTop
    /// leaves at zero; it keeps the 5 second auto-close and the 2 second tip.
    /// </summary>
    public static TallenorStoryDialogDataModel KissData(string[] pTexts)
    {
        var m = GeneralTop("StoryKIss", pTexts);
        m.itemRootPosition = new Vector2(-340, 150);
        m.TextRootPosition = new Vector2(60, 50);
        return m;
    }

    #endregion
}
