/*
 * Applies a role's look to a model and records it. Face, eye, nose and mouth are each set by
 * turning one of six blend shapes to full weight and the rest to zero. Skin tint comes from a
 * fixed palette, hair and eye textures go through HairColorData and MakeupNewControl, and makeup
 * is painted onto head detail textures. With isCurrentRole true, the shape and skin setters also
 * write the choice into gameGlobalData.curRoleInfos, save it and record it in m_SavaData, which
 * ContainsData and GetTextureIndex query. Makeup painting reuses two cached paint kits until
 * ClearPaintKit drops them.
 */
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using System.Linq;
using System;
using Game;
using strange.extensions.injector.api;
using strange.extensions.context.api;

public class ShapingRoleData
{
    /// <summary>
    /// Maps each category to its chosen index, with one entry per category. A later SetData call
    /// for the same category overwrites the earlier value.
    /// </summary>
    Dictionary<ShapingCategory, int> m_SavaData;    //  存放裝扮資料
    TallenorMakeupPaintKit mPaintKit_001 = null;
    TallenorMakeupPaintKit mPaintKit_002 = null;
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }
    /// <summary>
    /// Eight skin tints, so skin indices run from 0 to 7. Any other index throws
    /// IndexOutOfRangeException in SetSkinColor and SetPartSkinColor.
    /// </summary>
    private Color32[] mSkinColor = new Color32[]{
    new Color32(255, 240, 232, 255),
    new Color32(255, 229, 213, 255),
    new Color32(250, 202, 205, 255),
    new Color32(236, 182, 151, 255),
    new Color32(229, 167, 136, 255),
    new Color32(206, 127, 88, 255),
    new Color32(146, 84, 53, 255),
    new Color32(111, 61, 36, 255)
};
    public ShapingRoleData()
    {
        m_SavaData = new Dictionary<ShapingCategory, int>();
    }

    /// <summary>
    /// 設定裝扮資料 , 如果存在則覆寫
    /// </summary>
    public void SetData(ShapingCategory category, int textureIndex)
    {
        // Overwrites an existing entry instead of calling Add, which would throw on a duplicate
        // key.
        if (m_SavaData.ContainsKey(category))
        {
            m_SavaData[category] = textureIndex;
        }
        else
        {
            m_SavaData.Add(category, textureIndex);
        }
    }
    /// <summary>
    /// 查詢是否穿戴
    /// </summary>
    public bool ContainsData(ShapingCategory category, int textureIndex)
    {
        if (!m_SavaData.ContainsKey(category))
        {
            return false;
        }
        return (m_SavaData[category] == textureIndex);
    }
    /// <summary>
    /// 設定裝扮資料 , 如果存在則覆寫
    /// </summary>
    public void SetData(ShapingItemData data)
    {
        SetData(data.Category, data.m_Index);
    }
    /// <summary>
    /// 查詢是否穿戴
    /// </summary>
    public bool ContainsData(ShapingItemData data)
    {
        // A null item counts as not worn rather than throwing.
        if (data == null) { return false; }
        return ContainsData(data.Category, data.m_Index);
    }

    /// <summary>
    /// 查詢
    /// </summary>
    public int GetTextureIndex(ShapingCategory category)
    {
        // -1 marks a category that has never been set.
        if (!m_SavaData.ContainsKey(category))
        {
            return -1;
        }
        return m_SavaData[category];
    }


    /// <summary>
    /// With isBaiscInfo the role's basic info is loaded, otherwise its saved info. Either way the
    /// shape and skin setters run with isCurrentRole true, so the loaded values are also written
    /// into curRoleInfos, saved and recorded in m_SavaData.
    /// </summary>
    public void SetRoleData(TallenorRoleEntity tRoleEntity, GameRoleID pRoleID, bool isBaiscInfo = false, bool isNeedChangeHairColor = true)
    {
       GameRoleDB tCurRoleDB;

        if (isBaiscInfo)
        {
            tCurRoleDB = gameGlobalData.roleBasicInfos(pRoleID, true);
        }
        else
        {
            tCurRoleDB = gameGlobalData.roleInfos(pRoleID);
        }

        SetEyeSize(tRoleEntity, tCurRoleDB.eyesize, true);
        SetFaceSize(tRoleEntity, tCurRoleDB.facesize, true);
        SetMouthSize(tRoleEntity, tCurRoleDB.mouthsize, true);
        SetNoseSize(tRoleEntity, tCurRoleDB.nosesie, true);
        SetSkinColor(tRoleEntity, tCurRoleDB.skincolor, true);
        // Callers can pass false to leave the current hair material unchanged.
        if (isNeedChangeHairColor)
        {
            SetHairColor(tRoleEntity, tCurRoleDB.hairColorIndex);
        }
        

        // This branch fetches basic info again with false as the second argument for eyebrow and
        // eyeball. The other branch records curRoleInfos values in MakeupRoleData but paints
        // textures from tCurRoleDB.
        if (isBaiscInfo)
        {
            MakeupRoleData.Instance.SetData(TallenorMakeupCategory.Eyebrow, gameGlobalData.roleBasicInfos(pRoleID, false).eyebrow);
            MakeupRoleData.Instance.SetData(TallenorMakeupCategory.Eyecolor, gameGlobalData.roleBasicInfos(pRoleID, false).eyeball);
            MakeupNewControl.ChangeMakeupTexture(tRoleEntity,TallenorMakeupCategory.Eyecolor, gameGlobalData.roleBasicInfos(pRoleID, false).eyeball);
            MakeupNewControl.ChangeMakeupTexture(tRoleEntity, TallenorMakeupCategory.Eyebrow, gameGlobalData.roleBasicInfos(pRoleID, false).eyebrow);
        }
        else
        {
            MakeupRoleData.Instance.SetData(TallenorMakeupCategory.Eyebrow, gameGlobalData.curRoleInfos.eyebrow);
            MakeupRoleData.Instance.SetData(TallenorMakeupCategory.Eyecolor, gameGlobalData.curRoleInfos.eyeball);
            MakeupNewControl.ChangeMakeupTexture(tRoleEntity, TallenorMakeupCategory.Eyecolor, tCurRoleDB.eyeball);
            MakeupNewControl.ChangeMakeupTexture(tRoleEntity, TallenorMakeupCategory.Eyebrow, tCurRoleDB.eyebrow);
        }

    }

    /// <summary>
    /// Applies a given record with isCurrentRole false, so nothing is saved or recorded in
    /// m_SavaData. Unlike the other overload, it always sets the hair colour and also sets the hat
    /// hair colour.
    /// </summary>
    public void SetRoleData(TallenorRoleEntity tRoleEntity,GameRoleDB tCurRoleDB)
    {
        SetEyeSize(tRoleEntity, tCurRoleDB.eyesize, false);
        SetFaceSize(tRoleEntity, tCurRoleDB.facesize, false);
        SetMouthSize(tRoleEntity, tCurRoleDB.mouthsize, false);
        SetNoseSize(tRoleEntity, tCurRoleDB.nosesie, false);
        SetSkinColor(tRoleEntity, tCurRoleDB.skincolor, false);
        SetHairColor(tRoleEntity, tCurRoleDB.hairColorIndex);
        SetHatHairColor(tRoleEntity, tCurRoleDB.hairColorIndex);
        MakeupNewControl.ChangeMakeupTexture(tRoleEntity, TallenorMakeupCategory.Eyecolor, tCurRoleDB.eyeball);
        MakeupNewControl.ChangeMakeupTexture(tRoleEntity, TallenorMakeupCategory.Eyebrow, tCurRoleDB.eyebrow);

    }
    /// <summary>
    /// 設定膚色
    /// </summary>

    public void SetSkinColor(TallenorRoleEntity pRole, int pIndx, bool isCurrentRole = true)
    {
        // When isCurrentRole is true, the index is saved and recorded before the colour is
        // applied.
        if (isCurrentRole)
        {
            gameGlobalData.curRoleInfos.skincolor = pIndx;
            gameGlobalData.SaveRoleInfos();
            SetData(ShapingCategory.Skin, pIndx);
        }
        // Renderers are used without null checks, so the role must have both body and head
        // renderers.
        SkinnedMeshRenderer body = pRole.Body.GetRenderer(TallenorRoleRendererID.Body);
        SkinnedMeshRenderer face = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);
        Color32 currentColorData = mSkinColor[pIndx];
 
        // Renderer.material gives each renderer its own material instance, so the tint does not
        // reach other objects that shared the original material.
        body.material.color = currentColorData;
        face.material.color = currentColorData;
    }

    public void ResetHeadTexture(TallenorRoleEntity pRole, Color32 pColor)
    {
        GameObject itme = pRole.Body.GetRenderer(TallenorRoleRendererID.Head).gameObject;
        // The head detail colour is a fixed base skin tone multiplied channel by channel with
        // pColor, with alpha 0. White pColor leaves it at about (0.78, 0.53, 0.49, 0), and pColor
        // (128,128,128) halves it to about (0.39, 0.27, 0.24, 0).
        Color32 skinColor = new Color32(198, 135, 124, 255);

        Color temp = new Color(skinColor.r / 255f * (pColor.r / 255f), skinColor.g / 255f * (pColor.g / 255f), skinColor.b / 255f * (pColor.b / 255f), 0);

        Texture2D headTexture = ZenmeNia.TallenorTexture.CreateColorTexture(512, 512, true, TextureFormat.ARGB32, temp);


        var headRender = itme.GetComponentInChildren<SkinnedMeshRenderer>();
        // A new 512 by 512 texture is created on every call, so the old _DetailTex2 texture is
        // destroyed before being replaced to keep textures from piling up.
        if (headRender.material.GetTexture("_DetailTex2") != null)
        {
            GameObject.Destroy(headRender.material.GetTexture("_DetailTex2"));
        }
        headRender.material.SetTexture("_DetailTex2", headTexture);
    }

    /// <summary>
    /// 設定膚色
    /// </summary>
    public void SetPartSkinColor(SkinnedMeshRenderer render, int index)
    {
        Color32 currentColorData = mSkinColor[index];
        // Renderer.materials returns this renderer's material instances, and every slot receives
        // the same tint.
        var mat = render.materials;
        for (int i = 0; i < mat.Length; i++)
        {
            mat[i].color = currentColorData;
        }
    }

    /// <summary>
    /// 設定臉型
    /// </summary>
    public void SetFaceSize(TallenorRoleEntity pRole, int pIndx,bool isCurrentRole=true)
    {
        SkinnedMeshRenderer renderer = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);
        // Head blend shapes 6 to 11 hold the six face shapes. For example, pIndx 2 sets shape 8 to
        // 100 and shapes 6, 7, 9, 10 and 11 to 0. An index outside 0 to 5 clears all six and saves
        // nothing, yet isCurrentRole still records it in m_SavaData.
        for (int index = 0; index < 6; index++)
        {
            int blendShapeIndex = index + 6;
            if (index == pIndx)
            {
                if (isCurrentRole)
                {
                    // Saving runs only in the matching iteration, so a call saves at most once.
                    gameGlobalData.curRoleInfos.facesize = index;
                    gameGlobalData.SaveRoleInfos();
                }

                if (index == 5)
                {
                    renderer.SetBlendShapeWeight(blendShapeIndex, 100f);
                }
                else
                {
                    renderer.SetBlendShapeWeight(blendShapeIndex, 100f);
                }

            }
            else
            {
                renderer.SetBlendShapeWeight(blendShapeIndex, 0f);
            }
        }
        if (isCurrentRole)
        {
            SetData(ShapingCategory.Face, pIndx);
        }
    }

    /// <summary>
    /// 設定眼睛
    /// </summary>
    public void SetEyeSize(TallenorRoleEntity pRole, int pIndx, bool isCurrentRole = true)
    {
        SkinnedMeshRenderer EyesRenderer = pRole.Body.GetRenderer(TallenorRoleRendererID.EyeBall);
        SkinnedMeshRenderer HeadRenderer = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);
        SkinnedMeshRenderer EyelashRenderer = pRole.Body.GetRenderer(TallenorRoleRendererID.Eyelash);
        // The chosen eye shape is applied to three meshes: eyeball and eyelash shapes 0 to 5 and
        // head shapes 18 to 23. For example, pIndx 1 sets eyeball 1, eyelash 1 and head 19 to 100
        // and zeroes the rest.
        for (int index = 0; index < 6; index++)
        {
            int blendShapeIndex = index;
            int headBlendShapeIndex = index + 18;


            if (index == pIndx)
            {
                if (isCurrentRole)
                {
                    gameGlobalData.curRoleInfos.eyesize = index;
                    gameGlobalData.SaveRoleInfos();
                }

                EyesRenderer.SetBlendShapeWeight(blendShapeIndex, 100f);
                HeadRenderer.SetBlendShapeWeight(headBlendShapeIndex, 100f);
                EyelashRenderer.SetBlendShapeWeight(blendShapeIndex, 100f);

            }
            else
            {
                EyesRenderer.SetBlendShapeWeight(blendShapeIndex, 0f);
                HeadRenderer.SetBlendShapeWeight(headBlendShapeIndex, 0f);
                EyelashRenderer.SetBlendShapeWeight(blendShapeIndex, 0f);
            }
        }
        if (isCurrentRole)
        {
            SetData(ShapingCategory.Eye, pIndx);
        }
    }


    /// <summary>
    /// 設定鼻子
    /// </summary>
    public void SetNoseSize(TallenorRoleEntity pRole, int pIndx, bool isCurrentRole = true)
    {
        SkinnedMeshRenderer renderer = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);

        // Nose shapes occupy head blend shapes 12 to 17, so pIndx 3 turns on shape 15.
        for (int index = 0; index < 6; index++)
        {
            int blendShapeIndex = 12 + index;
            if (index == pIndx)
            {
                if (isCurrentRole)
                {
                    gameGlobalData.curRoleInfos.nosesie = index;
                    gameGlobalData.SaveRoleInfos();
                }
                renderer.SetBlendShapeWeight(blendShapeIndex, 100f);
            }
            else
            {
                renderer.SetBlendShapeWeight(blendShapeIndex, 0f);
            }
        }
        if (isCurrentRole)
        {
            SetData(ShapingCategory.Nose, pIndx);
        }
    }

    public void SetEyeBall(TallenorRoleEntity pRole, int pIndex)
    {
        // Only stores and saves the eyeball index; pRole is not changed here.
        gameGlobalData.curRoleInfos.eyeball = pIndex;
        gameGlobalData.SaveRoleInfos();
    }

    public void SetEyeBrow(TallenorRoleEntity pRole, int pIndex)
    {
        // Only stores and saves the eyebrow index; pRole is not changed here.
        gameGlobalData.curRoleInfos.eyebrow = pIndex;
        gameGlobalData.SaveRoleInfos();
    }

    /// <summary>
    /// 設定嘴巴
    /// </summary>
    public void SetMouthSize(TallenorRoleEntity pRole, int pIndx, bool isCurrentRole = true)
    {
        SkinnedMeshRenderer renderer = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);

        // Mouth shapes occupy head blend shapes 0 to 5. On the head mesh, face uses 6 to 11, nose
        // 12 to 17 and eye 18 to 23.
        for (int index = 0; index < 6; index++)
        {
            int blendShapeIndex = index;
            if (index == pIndx)
            {
                if (isCurrentRole)
                {
                    gameGlobalData.curRoleInfos.mouthsize = index;
                    gameGlobalData.SaveRoleInfos();
                }

                renderer.SetBlendShapeWeight(blendShapeIndex, 100f);
            }
            else
            {
                renderer.SetBlendShapeWeight(blendShapeIndex, 0f);
            }
        }
        if (isCurrentRole)
        {
            SetData(ShapingCategory.Mouth, pIndx);
        }
    }

    public void SetHairColor(TallenorRoleEntity pRole, int pIndex)
    {
        HairColorData.Instance.SetHairMaterial(pRole, pIndex);
    }

    public void SetHatHairColor(TallenorRoleEntity pRole, int pIndex)
    {
        HairColorData.Instance.SetHatHairMaterial(pRole, pIndex);
    }

    public void SetHatRemoveHair(TallenorRoleEntity pRoleEntiry)
    {
    }

    public bool IsHasHat(TallenorRoleEntity pRoleEntiry)
    {
        return false;
    }

    public void SetHairRemoveHat(TallenorRoleEntity pRoleEntiry)
    {
    }

   

    /// <summary>
    /// 取得目前項目是否有選取
    /// </summary>
    public bool GetItemSelect(ShapingItemData pData)
    {
        // Compares against the saved curRoleInfos, not against m_SavaData. Categories without a
        // case return false.
        bool tResult = false;
        switch (pData.Category)
        {
            
            case ShapingCategory.Eyecolor:
                tResult = (gameGlobalData.curRoleInfos.eyeball == pData.m_Index);
                break;
            case ShapingCategory.Eyebrow:
                tResult = (gameGlobalData.curRoleInfos.eyebrow == pData.m_Index);
                break;
            case ShapingCategory.Eye:
                tResult = (gameGlobalData.curRoleInfos.eyesize == pData.m_Index);
                break;
            case ShapingCategory.Face:
                tResult = (gameGlobalData.curRoleInfos.facesize == pData.m_Index);
                break;
            case ShapingCategory.Mouth:
                tResult = (gameGlobalData.curRoleInfos.mouthsize == pData.m_Index);
                break;
            case ShapingCategory.Nose:
                tResult = (gameGlobalData.curRoleInfos.nosesie == pData.m_Index);
                break;
            case ShapingCategory.Skin:
                tResult = (gameGlobalData.curRoleInfos.skincolor == pData.m_Index);
                break;
            default:

                break;
        }
        return tResult;
    }

    /// <summary>
    /// 設定國家國旗
    /// </summary>
    public void SetCountryFlag(ZenmeNia.TallenorRoleEntity pRole)
    {
        string tCountryIcon = CountryJsonData.Instance.GetRecordCountryIcon();
        SetCountryFlag(pRole, tCountryIcon);
    }

    public void SetCountryFlag(ZenmeNia.TallenorRoleEntity pRole, string countryIcon)
    {
    }

    [Inject]
    public ITallenorMakeupData makeupData {get;set;}
    /// <summary>
    /// 設置所有化妝
    /// </summary>
    public void SetAllMakeupData(TallenorRoleEntity pRoleEntity, List<GameCharacterMakeupData> pCurRoleMakeupDatas)
    {
        // A null or empty list returns before ClearPaintKit, so kits cached by earlier calls are
        // kept.
        if (pCurRoleMakeupDatas == null || pCurRoleMakeupDatas.Count <= 0) { return; }

        foreach (GameCharacterMakeupData item in pCurRoleMakeupDatas)
        {
            switch (item.m_CurMakeupCategory)
            {
                case TallenorMakeupCategory.Cheek:
                    SetMakeupCheek(pRoleEntity, item);
                    break;
                case TallenorMakeupCategory.Eyeline:
                    SetMakeupEyeline(pRoleEntity, item);
                    break;
                case TallenorMakeupCategory.Eyelash:
                    SetMakeupEyelash(pRoleEntity, item);
                    break;
                case TallenorMakeupCategory.Eyeshadow:
                    SetMakeupEyeshadow(pRoleEntity, item);
                    break;
                case TallenorMakeupCategory.Lipgloss:
                    SetMakeupLipgloss(pRoleEntity, item);
                    break;
                case TallenorMakeupCategory.Lipstick:
                    SetMakeupLipstick(pRoleEntity, item);
                    break;
                case TallenorMakeupCategory.Painting:
                    SetMakeupPainting(pRoleEntity, item);
                    break;
                default:
                    break;
            }
        }
        // Both kits are dropped after the batch, so the next paint creates new kits. Unused
        // assets, such as loaded masks, are released at the same time.
        ClearPaintKit();
    }

    /// <summary>
    /// 設置選膚化妝
    /// </summary>
    public void SetMakeupCheek(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        // Cheek, eyeline, eyeshadow, lip gloss, lipstick, painting and SetMakeup all go through
        // MakeupPaintTextures. Only the eyelash setter swaps a texture directly.
        if (pData == null) { return; }
        MakeupPaintTextures(pRoleEntity, pData);
    }

    /// <summary>
    /// 設置眼線化妝
    /// </summary>
    public void SetMakeupEyeline(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        if (pData == null) { return; }
        MakeupPaintTextures(pRoleEntity, pData);
    }

    /// <summary>
    /// 設置睫毛化妝
    /// </summary>
    public void SetMakeupEyelash(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        if (pData == null) { return; }
        // m_Index is zero-based while the file name is one-based with three digits, so index 0
        // loads eyelash_001.
        string tPath = string.Format("texture/eyelash/eyelash_{0:D3}", pData.m_Index + 1);
        SkinnedMeshRenderer tRender = pRoleEntity.Body.GetRenderer(TallenorRoleRendererID.Eyelash);
        tRender.material.mainTexture = Resources.Load<Texture>(tPath);
    }

    /// <summary>
    /// 設置眼影化妝
    /// </summary>
    public void SetMakeupEyeshadow(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        if (pData == null) { return; }
        MakeupPaintTextures(pRoleEntity, pData);
    }

    /// <summary>
    /// 設置唇蜜化妝
    /// </summary>
    public void SetMakeupLipgloss(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        if (pData == null) { return; }
        MakeupPaintTextures(pRoleEntity, pData);
    }
    /// <summary>
    /// 設置唇膏化妝
    /// </summary>
    public void SetMakeupLipstick(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        if (pData == null) { return; }
        MakeupPaintTextures(pRoleEntity, pData);
    }

    /// <summary>
    /// 設置畫筆化妝
    /// </summary>
    public void SetMakeupPainting(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        if (pData == null) { return; }
        MakeupPaintTextures(pRoleEntity, pData);
    }

    /// <summary>
    /// 設置單個化妝
    /// </summary>
    public void SetMakeup(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
    {
        if (pData == null) { return; }
        MakeupPaintTextures(pRoleEntity, pData);
    }

    /// <summary>
    /// 執行化妝塗寫
    /// </summary>
    private void MakeupPaintTextures(TallenorRoleEntity pRole, GameCharacterMakeupData pData)
    {
        // The category's paint layer picks the target. Head_Layer2 paints into _DetailTex2 through
        // mPaintKit_002, and every other layer paints into _DetailTex1 through mPaintKit_001.
        TallenorMakeupCategoryData tData = makeupData.GetCategoryData(pData.m_CurMakeupCategory);
        SkinnedMeshRenderer tRender = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);
        string tPaintMaterialTextureName = "_DetailTex1";

        TallenorMakeupPaintKit tPaintKit;

        if (tData.PaintLayer == TallenorMakeupPaintLayer.Head_Layer2)
        {
            tPaintMaterialTextureName = "_DetailTex2";
            if (mPaintKit_002 == null)
            {
                // A kit is created on the head material with a 512 by 512 canvas filled with
                // transparent white. It is then reused for later items until ClearPaintKit.
                mPaintKit_002 = new TallenorMakeupPaintKit(tRender.material, tPaintMaterialTextureName, 512, 512, new Color(1, 1, 1, 0));
            }
            tPaintKit = mPaintKit_002;
        }
        else
        {
            tPaintMaterialTextureName = "_DetailTex1";
            if (mPaintKit_001 == null)
            {
                mPaintKit_001 = new TallenorMakeupPaintKit(tRender.material, tPaintMaterialTextureName, 512, 512, new Color(1, 1, 1, 0));
            }
            tPaintKit = mPaintKit_001;
        }
        tPaintKit.IsEraseMode = false;
        // PaintData must be a TallenorMakeupCategoryPaintData_PaintTexture. Otherwise the as cast
        // yields null and the field access throws.
        string tMaskPath = (tData.PaintData as TallenorMakeupCategoryPaintData_PaintTexture).paintMaskPath;
        Texture2D tMaskTexture = Resources.Load(tMaskPath, typeof(Texture)) as Texture2D;
        tPaintKit.CurrentPaintMask = new TallenorMakeupMask(tMaskTexture);
        // The item is matched by m_Index. With no match, Find returns null and reading
        // m_TexturePath throws.
        TallenorMakeupItemData tItemData = makeupData.GetItemList(pData.m_CurMakeupCategory).Find((match) => { return match.m_Index == pData.m_Index; });
        Texture2D tPattern = Resources.Load(tItemData.m_TexturePath, typeof(Texture)) as Texture2D;
        tPaintKit.SetCurrentCanvasLayer((tData.PaintData as TallenorMakeupCategoryPaintData_PaintTexture).paintLayerId);
        tPaintKit.CurrentPattern = new TallenorMakeupPattern(tPattern, TallenorMakeupPattern.FillMode.CanvasArea);
        string tBrushPath = (tData.PaintData as TallenorMakeupCategoryPaintData_PaintTexture).paintBrushPath;
        Texture2D tBrushTexture = Resources.Load(tItemData.m_TexturePath, typeof(Texture)) as Texture2D;
        tPaintKit.CurrentBrush = new TallenorMakeupBrush(tBrushTexture);
        // A 512 by 512 brush, matching the canvas size, is stamped once at the canvas centre (0.5,
        // 0.5) and limited by the mask.
        tPaintKit.CurrentBrush.Size = new Vector2(512.0f, 512.0f);
        tPaintKit.Paint(new Vector2(0.5f, 0.5f));
        tPaintKit.PaintEnd();
        // Only the pattern texture is unloaded here, after painting has ended.
        Resources.UnloadAsset(tPattern);
    }

    public void ClearPaintKit()
    {
        mPaintKit_001 = null;
        mPaintKit_002 = null;
        Resources.UnloadUnusedAssets();
    }

    public void HideFlag(TallenorRoleEntity pRole)
    {
        // Flags are looked up by fixed dress item ids. An item the role does not wear is skipped,
        // and for a worn item only the GameObject of its first renderer is hidden.
        TallenorDressItemModelSet item = pRole.Dress.GetDressItem("flag_001");
        if (item != null)
        {
            item.ItemRenderers[0].gameObject.SetActive(false);
        }
        TallenorDressItemModelSet itemArm = pRole.Dress.GetDressItem("armflag_001");
        if (itemArm != null)
        {
            itemArm.ItemRenderers[0].gameObject.SetActive(false);
        }
    }
    public void ShowFlag(TallenorRoleEntity pRole)
    {
        // Reactivates the same two items that HideFlag hides, skipping any that are missing.
        TallenorDressItemModelSet item = pRole.Dress.GetDressItem("flag_001");
        if (item != null)
        {
            item.ItemRenderers[0].gameObject.SetActive(true);
        }
        TallenorDressItemModelSet itemArm = pRole.Dress.GetDressItem("armflag_001");
        if (itemArm != null)
        {
            itemArm.ItemRenderers[0].gameObject.SetActive(true);
        }
    }
}
