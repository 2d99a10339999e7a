/*
 * Supplies the face makeup catalogue: one category record per makeup kind, holding its icon paths,
 * item prefab path, paint settings and target paint layer, plus a numbered item list per category
 * whose icon and texture paths are built from the item index. Category records are built in the
 * constructor. Item lists are built on the first GetItemList call and reused after that. Paint
 * settings come from CreatePaintData_PaintTexture, with brush sizes from GetPaintSize.
 * GetMaterialProperty maps a paint layer to a material texture property name, and static
 * GetGridInfo gives layout values for a category's item grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Both collections live as long as the instance, and callers get the stored list objects
    /// themselves rather than copies.
    /// </summary>
    public class GameMakeupFaceData : ITallenorMakeupData
    {
        /// <summary>
        /// Category records in the order callers see them; filled once, by the constructor.
        /// </summary>
        private List<TallenorMakeupCategoryData> m_CategoryList;
        /// <summary>
        /// Item lists keyed by category; stays null until the first GetItemList call.
        /// </summary>
        private Dictionary<TallenorMakeupCategory, List<TallenorMakeupItemData>> m_ItemDatas;

        /// <summary>
        /// Categories are built here, so GetCategoryData can walk m_CategoryList without a null
        /// check. InitCategoryData calls the virtual GetPaintSize, so an override in a derived
        /// class runs before that class's constructor body.
        /// </summary>
        public GameMakeupFaceData()
        {
            this.InitCategoryData();
        }

        /// <summary>
        /// Returns the live list. InitCategoryData appends to a list that already exists, so the
        /// null guard is what keeps the records from being added twice.
        /// </summary>
        public virtual List<TallenorMakeupCategoryData> GetCategoryList()
        {
            if (this.m_CategoryList == null)
            {
                this.InitCategoryData();
            }
            return this.m_CategoryList;
        }

        /// <summary>
        /// Scans the list in order and returns the first record whose Category matches, or null
        /// when none of the nine records match.
        /// </summary>
        public virtual TallenorMakeupCategoryData GetCategoryData(TallenorMakeupCategory pCategory)
        {
            foreach (TallenorMakeupCategoryData data in this.m_CategoryList)
            {
                if (data.Category == pCategory)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds every category's items on the first call. A caller that edits the returned list
        /// changes what later calls return; a category with no list gives null.
        /// </summary>
        public List<TallenorMakeupItemData> GetItemList(TallenorMakeupCategory pCategory)
        {
            if (this.m_ItemDatas == null)
            {
                this.InitItemData();
            }
            if (this.m_ItemDatas.ContainsKey(pCategory))
            {
                return this.m_ItemDatas[pCategory];
            }
            return null;
        }

        /// <summary>
        /// Only the two detail layers map to a shader property. Any other layer, such as Head (used
        /// by Cheek) or Eye (used by Eyecolor), gives string.Empty.
        /// </summary>
        public string GetMaterialProperty(TallenorMakeupPaintLayer layer)
        {
            switch (layer)
            {
                case TallenorMakeupPaintLayer.Head_Layer1:
                    return "_DetailTex1";

                case TallenorMakeupPaintLayer.Head_Layer2:
                    return "_DetailTex2";
            }
            return string.Empty;
        }

        /// <summary>
        /// Records are built in one order and added in another; the Add calls at the end set the
        /// order callers see.
        /// </summary>
        private void InitCategoryData()
        {
            if (this.m_CategoryList == null)
            {
                this.m_CategoryList = new List<TallenorMakeupCategoryData>();
            }
            // A single ChangeTexture instance is shared by Eyebrow and Eyecolor, so a change made
            // through one record shows in the other.
            TallenorMakeupCategoryPaintData_ChangeTexture paintData = new TallenorMakeupCategoryPaintData_ChangeTexture();
            TallenorMakeupCategoryData item = new TallenorMakeupCategoryData();
            item.Category = TallenorMakeupCategory.Cheek;
            item.m_IconNormalPath = "Sprite/Category/icon_cheek_normal";
            item.m_IconSelectedPath = "Sprite/Category/icon_cheek_focus";
            item.m_ItemPrefabsPath = "prefabs/Makeup_Item_Cheek";
            // Cheek gets mask "mask/cheek_mask", the default 40x40 brush from GetPaintSize, and
            // paint layer id 0.
            item.PaintData = this.CreatePaintData_PaintTexture("cheek", this.GetPaintSize(TallenorMakeupCategory.Cheek), 0, false, true);
            item.PaintLayer = TallenorMakeupPaintLayer.Head;
            TallenorMakeupCategoryData data3 = new TallenorMakeupCategoryData();
            data3.Category = TallenorMakeupCategory.Lipgloss;
            data3.m_IconNormalPath = "Sprite/Category/icon_lip_gloss_normal";
            data3.m_IconSelectedPath = "Sprite/Category/icon_lip_gloss_focus";
            data3.m_ItemPrefabsPath = "prefabs/Makeup_Item_Lipgloss";
            // The mask tag and GetPaintSize give Lipgloss the path "mask/lipgloss_mask" and a
            // 60x60 brush.
            data3.PaintData = this.CreatePaintData_PaintTexture("lipgloss", this.GetPaintSize(TallenorMakeupCategory.Lipgloss), 0, false, true);
            data3.PaintLayer = TallenorMakeupPaintLayer.Head_Layer1;
            TallenorMakeupCategoryData data4 = new TallenorMakeupCategoryData();
            data4.Category = TallenorMakeupCategory.Lipstick;
            data4.m_IconNormalPath = "Sprite/Category/icon_lipstick_normal";
            data4.m_IconSelectedPath = "Sprite/Category/icon_lipstick_focus";
            data4.m_ItemPrefabsPath = "prefabs/Makeup_Item_Lipstick";
            data4.PaintData = this.CreatePaintData_PaintTexture("lipstick", this.GetPaintSize(TallenorMakeupCategory.Lipstick), 0, false, true);
            data4.PaintLayer = TallenorMakeupPaintLayer.Head_Layer1;
            TallenorMakeupCategoryData data5 = new TallenorMakeupCategoryData();
            data5.Category = TallenorMakeupCategory.Painting;
            data5.m_IconNormalPath = "Sprite/Category/icon_painting_normal";
            data5.m_IconSelectedPath = "Sprite/Category/icon_painting_focus";
            data5.m_ItemPrefabsPath = "prefabs/Makeup_Item_Painting";
            // An empty mask tag leaves Painting with an empty paintMaskPath. It uses paint layer
            // id 1, as Eyeline does.
            data5.PaintData = this.CreatePaintData_PaintTexture(string.Empty, this.GetPaintSize(TallenorMakeupCategory.Painting), 1, false, true);
            data5.PaintLayer = TallenorMakeupPaintLayer.Head_Layer1;
            TallenorMakeupCategoryData data6 = new TallenorMakeupCategoryData();
            data6.Category = TallenorMakeupCategory.Eyeshadow;
            data6.m_IconNormalPath = "Sprite/Category/icon_eyeshadow_normal";
            data6.m_IconSelectedPath = "Sprite/Category/icon_eyeshadow_focus";
            data6.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeShadow";
            // The tag keeps its capital letter, so the mask path is "mask/Eyeshadow_mask"; the
            // brush is 70x70.
            data6.PaintData = this.CreatePaintData_PaintTexture("Eyeshadow", this.GetPaintSize(data6.Category), 0, false, true);
            data6.PaintLayer = TallenorMakeupPaintLayer.Head_Layer2;
            TallenorMakeupCategoryData data7 = new TallenorMakeupCategoryData();
            data7.Category = TallenorMakeupCategory.Eyeline;
            data7.m_IconNormalPath = "Sprite/Category/icon_eyeliner_normal";
            data7.m_IconSelectedPath = "Sprite/Category/icon_eyeliner_focus";
            data7.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeLine";
            // Eyeline has the largest brush, 120x120, on paint layer id 1.
            data7.PaintData = this.CreatePaintData_PaintTexture("Eyeline", this.GetPaintSize(data7.Category), 1, false, true);
            data7.PaintLayer = TallenorMakeupPaintLayer.Head_Layer2;
            TallenorMakeupCategoryData data8 = new TallenorMakeupCategoryData();
            data8.Category = TallenorMakeupCategory.Eyelash;
            data8.m_IconNormalPath = "Sprite/Category/icon_eyelash_normal";
            data8.m_IconSelectedPath = "Sprite/Category/icon_eyelash_focus";
            data8.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeLash";
            data8.PaintData = this.CreatePaintData_PaintTexture("Eyelash", this.GetPaintSize(data8.Category), 0, false, true);
            data8.PaintLayer = TallenorMakeupPaintLayer.EyeLash;
            TallenorMakeupCategoryData data9 = new TallenorMakeupCategoryData();
            data9.Category = TallenorMakeupCategory.Eyebrow;
            data9.m_IconNormalPath = "Sprite/Category/icon_eyebrows_normal";
            data9.m_IconSelectedPath = "Sprite/Category/icon_eyebrows_focus";
            data9.m_ItemPrefabsPath = "prefabs/Makeup_Item_Eyebrow";
            data9.PaintData = paintData;
            data9.PaintLayer = TallenorMakeupPaintLayer.EyeBrow;
            TallenorMakeupCategoryData data10 = new TallenorMakeupCategoryData();
            data10.Category = TallenorMakeupCategory.Eyecolor;
            data10.m_IconNormalPath = "Sprite/Category/icon_coloreye_normal";
            data10.m_IconSelectedPath = "Sprite/Category/icon_coloreye_focus";
            data10.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeColor";
            data10.PaintData = paintData;
            data10.PaintLayer = TallenorMakeupPaintLayer.Eye;
            // Resulting order: Eyebrow, Eyeshadow, Eyeline, Eyelash, Eyecolor, Lipstick, Lipgloss,
            // Cheek, Painting.
            this.m_CategoryList.Add(data9);
            this.m_CategoryList.Add(data6);
            this.m_CategoryList.Add(data7);
            this.m_CategoryList.Add(data8);
            this.m_CategoryList.Add(data10);
            this.m_CategoryList.Add(data4);
            this.m_CategoryList.Add(data3);
            this.m_CategoryList.Add(item);
            this.m_CategoryList.Add(data5);
        }

        /// <summary>
        /// Each category's m_Index runs from 0, while file numbers run from 1 and are padded to
        /// three digits. Dictionary.Add throws on a key that is already present, so this must run
        /// only once per dictionary, which the null check in GetItemList ensures.
        /// </summary>
        private void InitItemData()
        {
            if (this.m_ItemDatas == null)
            {
                this.m_ItemDatas = new Dictionary<TallenorMakeupCategory, List<TallenorMakeupItemData>>();
            }
            List<TallenorMakeupItemData> list = new List<TallenorMakeupItemData>();
            // This first instance is replaced at the start of every iteration and is never added.
            TallenorMakeupItemData data = new TallenorMakeupItemData();
            for (int i = 0; i < 10; i++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = TallenorMakeupCategory.Cheek;
                // D3 pads to three digits: i=0 gives "Sprite/cheek/check_001" and i=9 gives
                // "Sprite/cheek/check_010". The second icon path is the matching brush image.
                string item = string.Format("Sprite/cheek/check_{0:D3}", i + 1);
                string text2 = string.Format("Sprite/cheek/check_brush_{0:D3}", i + 1);
                data.m_IconPaths = new string[] { item, text2 };
                data.m_TexturePath = string.Format("texture/cheek/cheek_{0:D3}", i + 1);
                list.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Cheek, list);
            List<TallenorMakeupItemData> list2 = new List<TallenorMakeupItemData>();
            // 0x10 is 16 lipgloss items: indexes 0 to 15, files 001 to 016.
            for (int j = 0; j < 0x10; j++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = j;
                data.Category = TallenorMakeupCategory.Lipgloss;
                data.m_IconPaths = new string[] { string.Format("Sprite/lipgloss/lip_gloss_{0:D3}", j + 1), string.Format("Sprite/lipgloss/lip_gloss_brush_{0:D3}", j + 1) };
                data.m_TexturePath = string.Format("texture/lipgloss/lipgloss_{0:D3}", j + 1);
                list2.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Lipgloss, list2);
            List<TallenorMakeupItemData> list3 = new List<TallenorMakeupItemData>();
            // 16 lipstick items, each with a single icon path and no brush icon.
            for (int k = 0; k < 0x10; k++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = k;
                data.Category = TallenorMakeupCategory.Lipstick;
                data.m_IconPaths = new string[] { string.Format("Sprite/lipstick/lipstick_{0:D3}", k + 1) };
                data.m_TexturePath = string.Format("texture/lipstick/lipstick_{0:D3}", k + 1);
                list3.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Lipstick, list3);
            List<TallenorMakeupItemData> list4 = new List<TallenorMakeupItemData>();
            for (int m = 0; m < 10; m++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = m;
                data.Category = TallenorMakeupCategory.Painting;
                // All ten painting items share one unnumbered brush icon path.
                data.m_IconPaths = new string[] { string.Format("Sprite/painting/painting_{0:D3}", m + 1), "Sprite/painting/painting_brush" };
                data.m_TexturePath = string.Format("texture/painting/painting_{0:D3}", m + 1);
                list4.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Painting, list4);
            List<TallenorMakeupItemData> list5 = new List<TallenorMakeupItemData>();
            // 12 eyelash items. The lowercase d3 pads these ints the same way D3 does.
            for (int n = 0; n < 12; n++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = n;
                data.Category = TallenorMakeupCategory.Eyelash;
                string str = "Sprite/eyelash/eyelash_brush";
                // Indexes 0 to 3 and 11 keep the shared "Sprite/eyelash/eyelash_brush". Indexes 4
                // to 10 get a numbered brush; for example, n=4 gives
                // "Sprite/eyelash/eyelash_brush_005".
                if ((n >= 4) && (n != 11))
                {
                    str = string.Format("Sprite/eyelash/eyelash_brush_{0:d3}", n + 1);
                }
                data.m_IconPaths = new string[] { string.Format("Sprite/eyelash/eyelash_{0:d3}", n + 1), str };
                string str2 = string.Format("texture/eyelash/eyelash_{0:d3}", n + 1);
                data.m_TexturePath = str2;
                list5.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Eyelash, list5);
            List<TallenorMakeupItemData> list6 = new List<TallenorMakeupItemData>();
            // Ten eyeline items, each with a single icon path.
            for (int num3 = 0; num3 < 10; num3++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = num3;
                data.Category = TallenorMakeupCategory.Eyeline;
                data.m_IconPaths = new string[] { string.Format("Sprite/eyeline/eyeline_{0:d3}", num3 + 1) };
                string str3 = string.Format("texture/eyeline/eyeline_{0:d3}", num3 + 1);
                data.m_TexturePath = str3;
                list6.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Eyeline, list6);
            List<TallenorMakeupItemData> list7 = new List<TallenorMakeupItemData>();
            // 0x11 is 17 eyeshadow items: files 001 to 017, each with a numbered brush icon.
            for (int num4 = 0; num4 < 0x11; num4++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = num4;
                data.Category = TallenorMakeupCategory.Eyeshadow;
                data.m_IconPaths = new string[] { string.Format("Sprite/eyeshadow/eyeshadow_{0:d3}", num4 + 1), string.Format("Sprite/eyeshadow/eyeshadow_brush_{0:D3}", num4 + 1) };
                string str4 = string.Format("texture/eyeshadow/eyeshadow_{0:d3}", num4 + 1);
                data.m_TexturePath = str4;
                list7.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Eyeshadow, list7);
            List<TallenorMakeupItemData> list8 = new List<TallenorMakeupItemData>();
            // 16 eyebrow items, each with a single icon path.
            for (int num5 = 0; num5 < 0x10; num5++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = num5;
                data.Category = TallenorMakeupCategory.Eyebrow;
                string item = string.Format("Sprite/eyebrow/eyebrow_{0:D3}", num5 + 1);
                data.m_IconPaths = new string[] { item };
                string str6 = string.Format("texture/eyebrow/eyebrow_{0:d3}", num5 + 1);
                data.m_TexturePath = str6;
                list8.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Eyebrow, list8);
            List<TallenorMakeupItemData> list9 = new List<TallenorMakeupItemData>();
            for (int num6 = 0; num6 < 12; num6++)
            {
                data = new TallenorMakeupItemData();
                data.m_Index = num6;
                data.Category = TallenorMakeupCategory.Eyecolor;
                // Eyecolor icons come from the "coloreye" folder, while textures are named
                // "texture/eyecolor/eye_001" to "eye_012".
                string item = string.Format("Sprite/coloreye/coloreye_{0:d3}", num6 + 1);
                data.m_IconPaths = new string[] { item };
                string str8 = string.Format("texture/eyecolor/eye_{0:d3}", num6 + 1);
                data.m_TexturePath = str8;
                list9.Add(data);
            }
            this.m_ItemDatas.Add(TallenorMakeupCategory.Eyecolor, list9);
            // Sorts the eyeshadow list in place by ascending m_Index. It is the same object stored
            // in the dictionary, so GetItemList returns it in this order.
            list7.Sort((TallenorMakeupItemData x, TallenorMakeupItemData y) => x.m_Index.CompareTo(y.m_Index));
        }

        /// <summary>
        /// Every result uses the brush "brush/brush". A null or empty tag gives an empty mask path;
        /// otherwise, for example, "lipstick" becomes "mask/lipstick_mask". The defaults are layer
        /// id 0, no colour blending and facing the camera.
        /// </summary>
        protected TallenorMakeupCategoryPaintData_PaintTexture CreatePaintData_PaintTexture(string maskTag, Vector2 brushSize, int paintLayerId = 0, bool blendColor = false, bool faceToCamera = true)
        {
            TallenorMakeupCategoryPaintData_PaintTexture texture = new TallenorMakeupCategoryPaintData_PaintTexture();
            texture.paintBrushPath = "brush/brush";
            if (string.IsNullOrEmpty(maskTag))
            {
                texture.paintMaskPath = string.Empty;
            }
            else
            {
                texture.paintMaskPath = "mask/" + maskTag + "_mask";
            }
            texture.paintLayerId = paintLayerId;
            texture.BrushSize = brushSize;
            texture.paintBlendColor = blendColor;
            texture.faceToCameraWhenPaint = faceToCamera;
            return texture;
        }

        /// <summary>
        /// Returns a square brush size: 70 for Eyelash and Eyeshadow, 60 for Lipgloss, Lipstick and
        /// Painting, 120 for Eyeline, and 40 for anything else, Cheek included.
        /// </summary>
        protected virtual Vector2 GetPaintSize(TallenorMakeupCategory category)
        {
            switch (category)
            {
                case TallenorMakeupCategory.Eyelash:
                case TallenorMakeupCategory.Eyeshadow:
                    return new Vector2(70f, 70f);

                case TallenorMakeupCategory.Lipgloss:
                case TallenorMakeupCategory.Lipstick:
                    return new Vector2(60f, 60f);

                case TallenorMakeupCategory.Painting:
                    return new Vector2(60f, 60f);

                case TallenorMakeupCategory.Eyeline:
                    return new Vector2(120f, 120f);
            }
            return new Vector2(40f, 40f);
        }
        /// <summary>
        //padding 边缘间距
        //cellSize 每个元素的大小
        //Vector2 spacing 每个元素之间的间距
        /// </summary>
        public static GridInfo GetGridInfo(TallenorMakeupCategory category)
        {
            // A new GridInfo is made on each call. RectOffset takes left, right, top, bottom, so
            // every case has zero side padding, and only top and bottom padding vary.
            GridInfo gridInfo;
            gridInfo = new GridInfo();

            switch(category)
            {
                case TallenorMakeupCategory.Eyeline:
                    {
                        // Eyeline, Lipstick and Lipgloss share 25 top and 40 bottom padding. Their
                        // cell heights differ: 110, 130 and 112.
                        gridInfo.padding = new RectOffset(0, 0, 25, 40);
                        gridInfo.cellSize = new Vector2(168f, 110f);
                        gridInfo.spacing = new Vector2(0f,0f);
                        break;
                    }
                case TallenorMakeupCategory.Lipstick:
                    {
                        gridInfo.padding = new RectOffset(0, 0, 25, 40);
                        gridInfo.cellSize = new Vector2(168f, 130f);
                        gridInfo.spacing = new Vector2(0f, 0f);
                        break;
                    }
                case TallenorMakeupCategory.Lipgloss:
                    {
                        gridInfo.padding = new RectOffset(0, 0, 25, 40);
                        gridInfo.cellSize = new Vector2(168f, 112f);
                        // Lipgloss is the only one of these three with vertical spacing: 20
                        // between rows.
                        gridInfo.spacing = new Vector2(0f, 20f);
                        break;
                    }
                // Cheek and Painting get the same values as Eyelash and the default branch:
                // 168x152 cells, 25 padding top and bottom, and 10 between rows.
                case TallenorMakeupCategory.Cheek:
                case TallenorMakeupCategory.Painting:
                    {
                        gridInfo.padding = new RectOffset(0, 0, 25, 25);
                        gridInfo.cellSize = new Vector2(168f, 152f);
                        gridInfo.spacing = new Vector2(0f, 10f);
                        break;
                    }
                case TallenorMakeupCategory.Eyelash:
                default:
                    {
                        gridInfo.padding = new RectOffset(0, 0, 25, 25);
                        gridInfo.cellSize = new Vector2(168f, 152f);
                        gridInfo.spacing = new Vector2(0f, 10f);
                        break;
                    }
            }
            return gridInfo;
        }
    }
}
