/*
 * Maps each CoverEditCategory to the data its item grid needs: item count, grid padding, cell size
 * and spacing, the button prefab to spawn, whether sprites keep native size, and the resource
 * paths for icons and pictures. The methods are independent extension methods with no shared
 * state. A category without a matching case falls back to a default: 0 items, the default grid, an
 * empty prefab name, or a path with only its prefix.
 */
using UnityEngine;


public static class CoverCategoryExtensions
{
    /// <summary>
    /// BG, Dec and Cover each have 6 items and Sticker has 15; any other value yields 0.
    /// </summary>
    public static int GetCounts(this CoverEditCategory category)
    {
        switch (category)
        {
            case CoverEditCategory.BG:
            case CoverEditCategory.Dec:
            case CoverEditCategory.Cover:
                return 6; 
            case CoverEditCategory.Sticker:
                return 15;
        }
        return 0;
    }

    public static GridInfo GetGridInfo(this CoverEditCategory category)
    {
        GridInfo _info;
        _info = new GridInfo();
        // These defaults are set first and stay in place for any category that has no case below.
        _info.padding = new RectOffset(0, 0,25,25);
        _info.cellSize = new Vector2(200,60);
        _info.spacing = new Vector2(0, 40);
        switch (category)
        {
            
            case CoverEditCategory.BG:
                _info.padding = new RectOffset(40, 0,50,50);
                _info.cellSize = new Vector2(122, 86);
                _info.spacing = new Vector2(0, 60);
                break;
            case CoverEditCategory.Cover:
                // A negative left padding pulls the cells 4 units past the container's left edge.
                _info.padding = new RectOffset(-4, 0, 40,40);
                _info.cellSize = new Vector2(200, 220);
                _info.spacing = new Vector2(0, 10);
                break;

            case CoverEditCategory.Dec:
                _info.padding = new RectOffset(-4, 0, 40, 40);
                _info.cellSize = new Vector2(200, 220);
                _info.spacing = new Vector2(0, 10);
                break;
                
            case CoverEditCategory.Sticker:
                _info.padding = new RectOffset(34, 0, 30, 30);
                _info.cellSize = new Vector2(134, 120);
                _info.spacing = new Vector2(0, 50);
                break;

        }
        return _info;
    }


    public static string GetItemPrefabsName(this CoverEditCategory category)
    {
        // Stays empty for unmatched categories, so the caller gets "" rather than a prefab name.
        string path = string.Empty;
        switch (category)
        {
            case CoverEditCategory.BG:
            case CoverEditCategory.Dec:
            case CoverEditCategory.Cover:
                return "normale_clickbutton";

            case CoverEditCategory.Sticker:
                return "sticker_button";


        }
        return path;
    }

    public static bool needNativeSize(this CoverEditCategory category)
    {
        if (category == CoverEditCategory.Sticker)
            return true;
        return false;
    }

    /// <summary>
    /// BG has no case, so BG with index 3 gives "icon/_3", while Cover with index 2 gives
    /// "icon/cover_2".
    /// </summary>
    public static string GetItemSpritePath(this CoverEditCategory category, int index)
    {
        string path = "icon/";
        switch (category)
        {
            case CoverEditCategory.Cover:
                path += "cover";
                break;
            case CoverEditCategory.Dec:
                path += "style";
                break;
            case CoverEditCategory.Sticker:
                path += "Sticker";
                break;
                
        }

        path = string.Format("{0}_{1}", path, index);
        return path;
    }

    /// <summary>
    /// Only Cover and Dec add a name, so Sticker with index 1 gives "Pic/_1".
    /// </summary>
    public static string GetItemPicPath(this CoverEditCategory category, int index)
    {
        string path = "Pic/";
        switch (category)
        {
            case CoverEditCategory.Cover:
                path += "cover";
                break;
            case CoverEditCategory.Dec:
                path += "style";
                break;
            
        }

        path = string.Format("{0}_{1}", path, index);
        return path;
    }
}
