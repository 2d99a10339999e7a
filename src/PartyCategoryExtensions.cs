/*
 * Extension methods on ContestCategory that turn a category, often together with an item index,
 * into sprite paths, prefab names, keys, item counts and grid layout settings. Each method
 * switches on the category, and categories a method does not list fall through to an empty, zero
 * or default result. Names built from an index pad it to at least three digits with the D3 format.
 */
using UnityEngine;

public static class PartyCategoryExtensions
{
    /// <summary>
    /// Builds a base path plus a state suffix, e.g. Floor with isSelect true gives
    /// sprite/category/ico_floor_focus; an unlisted category such as SceneEffect yields only _focus
    /// or _normal.
    /// </summary>
    public static string GetCategorySpritePath(this ContestCategory category, bool isSelect)
    {
        string path = string.Empty;

        switch (category)
        {
            case ContestCategory.Decoration:
                path += "sprite/category/ico_fence";
                break;
            case ContestCategory.Floor:
                path += "sprite/category/ico_floor";
                break;
            case ContestCategory.Teammates:
                path += "sprite/category/ico_girl";
                break;
            case ContestCategory.Sound:
                path += "sprite/category/ico_voicebox";
                break;
            case ContestCategory.Music:
                path += "sprite/category/ico_music";
                break;
        }

        if (isSelect)
            path += "_focus";
        else
            path += "_normal";
        return path;
    }

    public static string GetItemSpritePath(this ContestCategory category, int index)
    {
        string path = string.Empty;

        switch (category)
        {
            case ContestCategory.Decoration:
                path += "sprite/stage/ico_fence";
                break;
            case ContestCategory.Floor:
                path += "sprite/stage/ico_floor";
                break;
            case ContestCategory.Teammates:
                path += "sprite/stage/ico_friends";
                break;
            case ContestCategory.Sound:
                path += "sprite/stage/ico_sound";
                break;
            case ContestCategory.Music:
                path += "sprite/stage/ico_music";
                break;
        }

        // D3 sets a minimum of three digits: Sound with index 7 gives sprite/stage/ico_sound_007,
        // while 1234 stays 1234. An unlisted category gives only the underscore and number.
        path = string.Format("{0}_{1:D3}", path, index);

        return path;
    }

    public static string GetTexturePath(this ContestCategory category, int pIndex)
    {
        return string.Empty;
    }

    public static string GetName(this ContestCategory category)
    {

        // Uses the enum member name, so Floor gives dance_Floor.
        return string.Format("dance_{0}", category.ToString());
    }

    /// <summary>
    /// 获取场景物体预设的名称
    /// </summary>
    /// <param name="category"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string GetItemScenePrefabsName(this ContestCategory category, int index)
    {
        // Floor with index 2 gives Dance_Scene/stage_floor_002; Teammates has no case and, like
        // any unlisted category, returns an empty string.
        switch (category)
        {
            case ContestCategory.Decoration:
                return string.Format("Dance_Scene/stage_decoration_{0:D3}", index);
            case ContestCategory.Floor:
                return string.Format("Dance_Scene/stage_floor_{0:D3}", index);
            case ContestCategory.Sound:
                return string.Format("Dance_Scene/stage_sound_{0:D3}", index);
            case ContestCategory.Music:
                return string.Format("Dance_Scene/audio_{0:D3}", index);
            case ContestCategory.SceneEffect:
                return string.Format("DanceEffect/scene_effect_{0:D3}", index);
            case ContestCategory.SceneLight:
                return string.Format("DanceEffect/stage_effect_{0:D3}", index);
            case ContestCategory.BodyEffect:
                return string.Format("DanceEffect/Character_Effect_{0:D3}", index);
            case ContestCategory.Interactive:
                return string.Format("DanceEffect/Viewer_Effect_{0:D3}", index);
        }
		return string.Empty;
    }

    public static int GetCount (this ContestCategory category){
		// Music and the three stage categories each have 5 items, Teammates 6, SceneEffect 4,
		// BodyEffect and SceneLight 3, Interactive 2, and anything else 0.
		switch (category)
		{
		case ContestCategory.Music:
            return 5;
            case ContestCategory.Decoration:
		    case ContestCategory.Floor:
            case ContestCategory.Sound:
                return 5;
            case ContestCategory.SceneEffect:
                return 4;
            case ContestCategory.BodyEffect:
            case ContestCategory.SceneLight:
                return 3;
            case ContestCategory.Interactive:
                return 2;
            case ContestCategory.Teammates:
			    return 6;
		}
		return 0;
	}

    public static string GetRVKey(this ContestCategory category, int pIndex)
    {
        // Joins a leading segment, the category name and the index padded to three digits, with
        // underscores between them.
        return string.Format("{0}_{1}_{2:D3}", string.Empty, category.ToString(), pIndex);
    }


    public static GridInfo GetGridInfo(this ContestCategory category)
    {
        GridInfo gridInfo;
        gridInfo = new GridInfo();
        // This list-style layout is kept for any category not named in the switch below;
        // RectOffset takes left, right, top and bottom.
        gridInfo.padding = new RectOffset(0, 0, 25, 25);
        gridInfo.cellSize = new Vector2(200, 60f);
        gridInfo.spacing = new Vector2(0, 40f);

        // Decoration, Floor and Sound get square 110 cells with 30 spacing; Music and Teammates
        // get the same cells with more top padding and 40 spacing.
        switch (category)
        {
            case ContestCategory.Decoration:
            case ContestCategory.Floor:
            case ContestCategory.Sound:
                gridInfo.padding = new RectOffset(15, 0, 20, 50);
                gridInfo.cellSize = new Vector2(110, 110f);
                gridInfo.spacing = new Vector2(0, 30);
                break;
            case ContestCategory.Music:
            case ContestCategory.Teammates:
                gridInfo.padding = new RectOffset(15, 0, 30, 50);
                gridInfo.cellSize = new Vector2(110, 110f);
                gridInfo.spacing = new Vector2(0, 40f);
                break;
        }
        return gridInfo;
    }
}
