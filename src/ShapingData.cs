/*
 * Static configuration for the character shaping screen. ShapingCategoryData and ShapingItemData
 * describe a tab and its options, and ShapingWholeFaceData holds default face choices. ShapingData
 * builds its category list, shape option lists and makeup option lists lazily on first request and
 * returns the same collections afterwards. GetGridInfo gives the grid layout for each category.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

public class ShapingCategoryData
{
    public ShapingCategory Category;
    /// <summary>
    /// Sprite paths for the tab icon in its unselected and selected states; ShapingCategoryButton
    /// swaps between them.
    /// </summary>
    public string m_IconNormalPath;
    public string m_IconSelectedPath;
    public string m_ItemPrefabsPath;
}

public class ShapingItemData
{
    /// <summary>
    /// Zero-based option index; the icon file numbers in ShapingData start at one, so index 0 pairs
    /// with the _001 icon.
    /// </summary>
    public int m_Index;
    /// <summary>
    /// Set to the owning category when built, matching the dictionary key the item is stored under.
    /// </summary>
    public ShapingCategory Category;
    /// <summary>
    /// Every option that ShapingData builds has exactly one icon path here.
    /// </summary>
    public string[] m_IconPaths;
    public string m_TexturePath;
}


/// <summary>
/// 保存形象初始化数据
/// </summary>
public class ShapingWholeFaceData
{
    //眉毛
    public int eyebrow;
    //眼球
    public int eyeball=1;
    //肤色
    public int skincolor=1;
    //脸型
    public int facesize=4;
    //眼睛大小
    public int eyesize=5;
    //鼻型
    public int nosesie=1;
    //嘴型
    public int mouthsize=2;
    //发色索引
    public int hairColorIndex = -1;
    /// <summary>
    /// hairID has no initializer and stays null until assigned, while the other fields carry the
    /// defaults above, such as a hairColorIndex of -1.
    /// </summary>
    public string hairID;
    /// <summary>
    /// The empty constructor leaves every field at its initializer value.
    /// </summary>
    public ShapingWholeFaceData()
    {

    }
}

/// <summary>
/// 捏脸信息管理者
/// </summary>
public class ShapingData
{
    /// <summary>
    /// Built on the first GetCategoryList call and null before that.
    /// </summary>
    private List<ShapingCategoryData> m_ShapingCategoryList;
    /// <summary>
    /// Shape options keyed by category, built on the first GetItemList call.
    /// </summary>
    private Dictionary<ShapingCategory, List<ShapingItemData>> m_ShapingItemDatas;

    //化妆的数据
    private Dictionary<TallenorMakeupCategory, List<TallenorMakeupItemData>> m_MakeupItemDatas;

    #region 获取相关数据
    public List<ShapingCategoryData> GetCategoryList()
    {
        // The list is built once and the same instance is returned on later calls, so a caller
        // that changes it changes it for every caller.
        if (m_ShapingCategoryList == null)
            InitCategoryData();
        return m_ShapingCategoryList;
    }
    public ShapingCategoryData GetCategoryData(ShapingCategory pCategory)
    {
        // Searches m_ShapingCategoryList directly without building it, so GetCategoryList must
        // have run first; a category that is not in the list gives null.
        foreach (var cateData in m_ShapingCategoryList)
        {
            if (cateData.Category == pCategory)
            {
                return cateData;
            }
        }
        return null;
    }
    public List<ShapingItemData> GetItemList(ShapingCategory pCategory)
    {
        if (m_ShapingItemDatas == null)
            InitItemData();
        // Only Role, Eye, Face, Mouth, Nose and Skin have lists here; Eyebrow and Eyecolor return
        // null and are served by GetMakeupItemList.
        if (m_ShapingItemDatas.ContainsKey(pCategory))
        {
            return m_ShapingItemDatas[pCategory];
        }
        return null;
    }
    #endregion


    private void InitCategoryData()
    {
        if (m_ShapingCategoryList == null)
        {
            m_ShapingCategoryList = new List<ShapingCategoryData>();
        }
        //角色选择的界面
        ShapingCategoryData cateData1 = new ShapingCategoryData();
        cateData1.Category = ShapingCategory.Role;
        cateData1.m_IconNormalPath = "Sprite/Category/icon_role_normal";
        cateData1.m_IconSelectedPath = "Sprite/Category/icon_role_focus";
        cateData1.m_ItemPrefabsPath = "perfabs/Shaping_Item";
        //眉毛
        ShapingCategoryData cateData2 = new ShapingCategoryData();
        cateData2.Category = ShapingCategory.Eyebrow;
        cateData2.m_IconNormalPath = "Sprite/Category/icon_eyebrows_normal";
        cateData2.m_IconSelectedPath = "Sprite/Category/icon_eyebrows_focus";
        // Eyebrow and Eyecolor point to makeup item prefabs, while the other categories share the
        // shaping item prefab path.
        cateData2.m_ItemPrefabsPath = "prefabs/Makeup_Item_Eyebrow";
        //眼睛颜色
        ShapingCategoryData cateData3 = new ShapingCategoryData();
        cateData3.Category = ShapingCategory.Eyecolor;
        cateData3.m_IconNormalPath = "Sprite/Category/icon_coloreye_normal";
        cateData3.m_IconSelectedPath = "Sprite/Category/icon_coloreye_focus";
        cateData3.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeColor";
        //眼睛大小
        ShapingCategoryData cateData4 = new ShapingCategoryData();
        cateData4.Category = ShapingCategory.Eye;
        cateData4.m_IconNormalPath = "Sprite/Category/icon_eye_normal";
        cateData4.m_IconSelectedPath = "Sprite/Category/icon_eye_focus";
        cateData4.m_ItemPrefabsPath = "perfabs/Shaping_Item";
        //脸型
        ShapingCategoryData cateData5 = new ShapingCategoryData();
        cateData5.Category = ShapingCategory.Face;
        cateData5.m_IconNormalPath = "Sprite/Category/icon_faceshapes_normal";
        cateData5.m_IconSelectedPath = "Sprite/Category/icon_faceshapes_focus";
        cateData5.m_ItemPrefabsPath = "perfabs/Shaping_Item";
        //嘴大小
        ShapingCategoryData cateData6 = new ShapingCategoryData();
        cateData6.Category = ShapingCategory.Mouth;
        cateData6.m_IconNormalPath = "Sprite/Category/icon_mouth_normal";
        cateData6.m_IconSelectedPath = "Sprite/Category/icon_mouth_focus";
        cateData6.m_ItemPrefabsPath = "perfabs/Shaping_Item";
        //鼻子大小
        ShapingCategoryData cateData7 = new ShapingCategoryData();
        cateData7.Category = ShapingCategory.Nose;
        cateData7.m_IconNormalPath = "Sprite/Category/icon_nose_normal";
        cateData7.m_IconSelectedPath = "Sprite/Category/icon_nose_focus";
        cateData7.m_ItemPrefabsPath = "perfabs/Shaping_Item";
        //皮肤
        ShapingCategoryData cateData8 = new ShapingCategoryData();
        cateData8.Category = ShapingCategory.Skin;
        cateData8.m_IconNormalPath = "Sprite/Category/icon_skin_normal";
        cateData8.m_IconSelectedPath = "Sprite/Category/icon_skin_focus";
        cateData8.m_ItemPrefabsPath = "perfabs/Shaping_Item";

        // The tab order is Skin, Eyebrow, Eyecolor, Eye, Face, Mouth, Nose, and GetCategoryList
        // returns the list in that order.
        m_ShapingCategoryList.Add(cateData8);
        m_ShapingCategoryList.Add(cateData2);
        m_ShapingCategoryList.Add(cateData3);
        m_ShapingCategoryList.Add(cateData4);
        m_ShapingCategoryList.Add(cateData5);
        m_ShapingCategoryList.Add(cateData6);
        m_ShapingCategoryList.Add(cateData7);
    }
    private void InitItemData()
    {
        // Dictionary.Add throws on a key that is already present, so this method must run only
        // once; GetItemList calls it only while the field is null.
        if (m_ShapingItemDatas == null)
        {
            m_ShapingItemDatas = new Dictionary<ShapingCategory, List<ShapingItemData>>();
        }
        ShapingItemData item;
        //进行角色选择
        List<ShapingItemData> itemList1 = new List<ShapingItemData>();
        for (int i = 0; i < 6; i++)
        {
            item = new ShapingItemData();
            item.m_Index = i;
            item.Category = ShapingCategory.Role;
            // Icon numbers are one-based and zero-padded, so i = 0 gives Sprite/role/role_001.
            string iconPath = string.Format("Sprite/role/role_{0:D3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            itemList1.Add(item);
        }
        m_ShapingItemDatas.Add(ShapingCategory.Role, itemList1);

        List<ShapingItemData> itemList8 = new List<ShapingItemData>();
        for (int i = 0; i < 6; i++)
        {
            item = new ShapingItemData();
            item.m_Index = i;
            item.Category = ShapingCategory.Eye;
            string iconPath = string.Format("Sprite/eye/eye_{0:D3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            itemList8.Add(item);
        }
        m_ShapingItemDatas.Add(ShapingCategory.Eye, itemList8);

        List<ShapingItemData> itemList2 = new List<ShapingItemData>();
        for (int i = 0; i < 6; i++)
        {
            item = new ShapingItemData();
            item.m_Index = i;
            item.Category = ShapingCategory.Face;
            string iconPath = string.Format("Sprite/face/face_{0:D3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            itemList2.Add(item);
        }
        m_ShapingItemDatas.Add(ShapingCategory.Face, itemList2);
        List<ShapingItemData> itemList3 = new List<ShapingItemData>();
        for (int i = 0; i < 6; i++)
        {
            item = new ShapingItemData();
            item.m_Index = i;
            item.Category = ShapingCategory.Mouth;
            string iconPath = string.Format("Sprite/mouth/mouth_{0:D3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            itemList3.Add(item);
        }
        m_ShapingItemDatas.Add(ShapingCategory.Mouth, itemList3);

        List<ShapingItemData> itemList4 = new List<ShapingItemData>();
        for (int i = 0; i < 6; i++)
        {
            item = new ShapingItemData();
            item.m_Index = i;
            item.Category = ShapingCategory.Nose;
            string iconPath = string.Format("Sprite/nose/nose_{0:D3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            itemList4.Add(item);
        }
        m_ShapingItemDatas.Add(ShapingCategory.Nose, itemList4);

        List<ShapingItemData> itemList5 = new List<ShapingItemData>();
        // Skin has eight options, indices 0 to 7, while the other shape categories have six.
        for (int i = 0; i < 8; i++)
        {
            item = new ShapingItemData();
            item.m_Index = i;
            item.Category = ShapingCategory.Skin;
            string iconPath = string.Format("Sprite/skin/skin_{0:D3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            itemList5.Add(item);
        }
        m_ShapingItemDatas.Add(ShapingCategory.Skin, itemList5);
    }

    #region 化妆的数据
    public List<TallenorMakeupItemData> GetMakeupItemList(ShapingCategory pCategory)
    {
        if (m_MakeupItemDatas == null)
            InitMakeupItemData();
        // Any category other than Eyebrow, including shape categories such as Face, maps to the
        // Eyecolor list.
        TallenorMakeupCategory category = TallenorMakeupCategory.Eyecolor;
        if (pCategory == ShapingCategory.Eyebrow)
        {
            category = TallenorMakeupCategory.Eyebrow;
        }
        if (m_MakeupItemDatas.ContainsKey(category))
        {
            return m_MakeupItemDatas[category];
        }
        // InitMakeupItemData always adds both keys, so this null is reached only if the dictionary
        // has been altered.
        return null;
    }
    private void InitMakeupItemData()
    {
        if (m_MakeupItemDatas == null)
        {
            m_MakeupItemDatas = new Dictionary<TallenorMakeupCategory, List<TallenorMakeupItemData>>();
        }
        List<TallenorMakeupItemData> itemList1 = new List<TallenorMakeupItemData>();
        TallenorMakeupItemData item = new TallenorMakeupItemData();
        // Sixteen eyebrow options, each with a one-based icon path and texture path; for example,
        // i = 15 gives eyebrow_016.
        for (int i = 0; i < 16; i++)
        {
            item = new TallenorMakeupItemData();
            item.m_Index = i;
            item.Category = TallenorMakeupCategory.Eyebrow;
            string iconPath = string.Format("Sprite/eyebrow/eyebrow_{0:D3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            // The lowercase d3 format pads the same way as D3.
            string TexturePath = string.Format("texture/eyebrow/eyebrow_{0:d3}", i + 1);
            item.m_TexturePath = TexturePath;
            itemList1.Add(item);
        }
        m_MakeupItemDatas.Add(TallenorMakeupCategory.Eyebrow, itemList1);

        List<TallenorMakeupItemData> itemList2 = new List<TallenorMakeupItemData>();
        // Twelve eye color options; the icons use coloreye_NNN names, while the textures use
        // eye_NNN under texture/eyecolor.
        for (int i = 0; i < 12; i++)
        {
            item = new TallenorMakeupItemData();
            item.m_Index = i;
            item.Category = TallenorMakeupCategory.Eyecolor;
            string iconPath = string.Format("Sprite/coloreye/coloreye_{0:d3}", i + 1);
            item.m_IconPaths = new string[] { iconPath };
            string TexturePath = string.Format("texture/eyecolor/eye_{0:d3}", i + 1);
            item.m_TexturePath = TexturePath;
            itemList2.Add(item);
        }
        m_MakeupItemDatas.Add(TallenorMakeupCategory.Eyecolor, itemList2);
    }
    #endregion

    #region 重做的形象界面
    /// <summary>
    /// Returns a new GridInfo on each call, so callers may change it freely.
    /// </summary>
    public static GridInfo GetGridInfo(ShapingCategory category)
    {
        GridInfo info;
        info = new GridInfo();
        switch (category)
        {
            //角色
            case ShapingCategory.Role:
                // RectOffset takes left, right, top and bottom, so only the top and bottom padding
                // vary. Role gets a taller 180 cell, 30 spacing and 50 top padding, the largest
                // values of any case.
                info.padding = new RectOffset(0, 0, 50, 25);
                info.cellSize = new Vector2(168, 180);
                info.spacing = new Vector2(0, 30);
                break;
            //眉毛
            case ShapingCategory.Eyebrow:
                info.padding = new RectOffset(0, 0, 10, 25);  
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 10);
                break;
            //眼睛颜色
            case ShapingCategory.Eyecolor:
                info.padding = new RectOffset(0, 0, 0, 25);
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 5);
                break;
            //脸型
            case ShapingCategory.Face:
                info.padding = new RectOffset(0, 0, 0, 25);
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 10);
                break;
            //嘴型
            case ShapingCategory.Mouth:
                info.padding = new RectOffset(0, 0, 0, 25);
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 5);
                break;
            //眼睛大小
            case ShapingCategory.Eye:
                info.padding = new RectOffset(0, 0, 0, 25);
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 5);
                break;
            //鼻型
            case ShapingCategory.Nose:
                info.padding = new RectOffset(0, 0, 0, 25);
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 10);
                break;
            //皮肤颜色
            case ShapingCategory.Skin:
                info.padding = new RectOffset(0, 0, 0, 25);
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 5);
                break;
            // Categories without a case here fall back to 25 top and bottom padding and 10
            // spacing.
            default:
                info.padding = new RectOffset(0, 0, 25, 25);
                info.cellSize = new Vector2(168, 160);
                info.spacing = new Vector2(0, 10);
                break;
        }
        return info;
    }
    #endregion
}
