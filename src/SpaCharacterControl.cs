/*
 * Builds and drives the spa character. Init creates a temporary role, hides its headwear, hair and
 * top layers, adds a towel, swaps the head shader and starts a spa animation controller. It then
 * puts a main paint kit on the head's skinned mesh, pre-paints the pimple, pimple-swab, pouch and
 * concealer layers, appends dirt materials to the head item and creates a 512x512 detail kit on
 * the paint material. The Init* tool methods switch a kit to the shared round brush, mostly in
 * erase mode. EraseTextures clears a finished category, and the index lists with their guides
 * track which spots are done. Init must run first, because the kits, materials and head collider
 * are created there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game;

public class SpaCharacterControl : TabTale.GameView
{
    private TallenorRoleEntity role;
    private SpaData m_SpaData;
    /// <summary>
    /// Shared by all four tool Init methods. InitCleaner sets no size on it, while the other three
    /// each set it to 32.
    /// </summary>
    private TallenorMakeupBrush m_RoundBrush;

    [Inject] public TallenorRoleControl roleControl { get; set; }

    [Inject] public GameGlobalData gameGlobalData { get; set; }

    [Inject] public ShapingRoleData shapingRoleData { get; set; }

    public TallenorRoleEntity Character => role;

    [HideInInspector]
    public CCCharacterAnimation spaAnimtion;

    private const string SPA_TOWEL = "towel";
    private const string SPA_CHARACTER_CONTROLLER = "SpaCharacterController";
    private const string SPA_CLEANSER = "spa_cleanser";
    private const string SPA_MASK = "spa_mask";
    private const string SPA_NOSESTRIP = "spa_nosestrip";
    private const string SPA_STEAM = "spa_steam";
    public List<SpaCategory> finishList;

    public void Init(string name, GameRoleID roldID)
    {
        m_SpaData = SpaData.Instance;
        // Recreated empty on every Init.
        finishList = new List<SpaCategory>();
        InitCharacter(name, roldID);
        var brushTexture = Resources.Load<Texture2D>("brush/brush");
        m_RoundBrush = new TallenorMakeupBrush(brushTexture);
        // The brush is built from the texture before unloading; TallenorMakeupBrush is expected to
        // keep what it needs from it.
        Resources.UnloadAsset(brushTexture);
    }

    /// <summary>
    /// Applied after the role is parented to this object, so it places the role slightly below this
    /// transform's origin.
    /// </summary>
    private readonly Vector3 localPosition = new Vector3(0f, -0.02f, 0f);
    private readonly Vector3 oriEulerAngles = new Vector3(0f, 0f, 0f);

    private void InitCharacter(string charName, GameRoleID roldID)
    {
        role = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(roldID), charName, null, false);
        shapingRoleData.SetRoleData(role, roldID, false, true);
        shapingRoleData.HideFlag(role);
        role.Dress.SetDressItemsActiveByCategory("headdress", false);
        role.Dress.SetDressItemsActiveByCategory("hair", false);
        role.Dress.SetDressItemsActiveByCategory("jacket", false);
        role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Coat, false);	// 隐藏外套
        role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Underwear, false);	// 隐藏衬衫
        role.Dress.AddDressItem(SPA_TOWEL);

        role.transform.SetParent(transform);
        role.transform.localPosition = localPosition;
        role.transform.localEulerAngles = oriEulerAngles;
        role.Shadow.gameObject.SetActive(false);

        // The collider is added but left disabled; face hits are tested against the head mesh
        // collider in IsTouchFace instead.
        var collider = role.gameObject.AddComponent<CapsuleCollider>();
        collider.enabled = false;

        var headRend = role.Body.GetRenderer(TallenorRoleRendererID.Head);
        // Unity's Renderer.material returns this renderer's own material instance, so the shader
        // swap and texture changes affect only this head.
        Material skinMat = headRend.material;
        skinMat.shader = Shader.Find("CUSTOM/Surface/Rim Wrapped Light Detail (3 Layer) SPA");
        skinMat.SetTexture("_DetailTex2", null);
        skinMat.SetFloat("_DetailTex1Factor", 1f);

        spaAnimtion = TallenorLoad.GetOrAddComponent<CCCharacterAnimation>(role.gameObject);
        spaAnimtion.SetAnimationData(new SpaAnimationData());
        spaAnimtion.SetAnimatorController(SPA_CHARACTER_CONTROLLER);
        // Starts in the standby clip, then lets the controller switch clips automatically until
        // SetEyeOpenEnable changes that.
        spaAnimtion.Play(m_SpaData.CA_Spa_Standby);
        spaAnimtion.SetAutoSwithEnable(true);

        // Pouch and concealer progress from any earlier session is cleared before those layers are
        // painted again.
        SpaData.Instance.m_PouchData.Clear();
        SpaData.Instance.m_ConcealerData.Clear();
        InitSpaPaintTextures(role);
    }

    public void InitPimpleData()
    {
        // Resets both lists of finished spot indices.
        m_PimpleSwabData.Clear();
        m_PimpleData.Clear();
    }
    public void AddPimple(int index)
    {
        m_PimpleData.Add(index);
    }

    public void AddPimpleSwab(int index)
    {
        m_PimpleSwabData.Add(index);
    }

    public bool ContainsPimpleSwab(int index)
    {
        return m_PimpleSwabData.Contains(index);
    }

    /// <summary>
    /// Checks the list filled by AddPimple, not the swab list.
    /// </summary>
    public bool ContainsPimpleZhen(int index)
    {
        return m_PimpleData.Contains(index);
    }

    public TallenorMakeupPaintKit MainPaintKit => m_MainPaintKit;
    public TallenorMakeupPaintKit DetailPaintKit => m_DetailPaintKit;
    public MeshCollider HeadCollider => m_HeadCollider;

    /// <summary>
    /// Both lists hold spot indices. ShowPimpleGuide passes them to SpaGuide, which hides the icon
    /// at each index, so every value must be a valid icon index. Duplicates are allowed.
    /// </summary>
    [HideInInspector]
    public List<int> m_PimpleSwabData = new List<int>();
    [HideInInspector]
    public List<int> m_PimpleData = new List<int>();

    private TallenorMakeupPaintKit m_MainPaintKit;
    private TallenorMakeupPaintKit m_DetailPaintKit;
    private MeshCollider m_HeadCollider;

    Material cleanerMat;
    Material maskMat;
    Material nosestripMat;
    Material steamMat;
    Material paintMat;

    TallenorDressItemModelSet tempHead;

    Color skinColor;
    /// <summary>
    /// Starts true, so the first SetEyeOpenEnable(true) plays no clip.
    /// </summary>
    bool IsEyeOpen = true;
    private void InitSpaPaintTextures(TallenorRoleEntity role)
    {
        var headObject = role.Body.GetRenderer(TallenorRoleRendererID.Head).gameObject;
        var headRenderer = headObject.GetComponentInChildren<SkinnedMeshRenderer>();
        // Captured here, before AddFaceDirtyMaterials runs, because that method tints the dirt
        // materials with this colour.
        skinColor = headRenderer.material.color;
        m_MainPaintKit = new TallenorMakeupPaintKit(headRenderer.gameObject);
        m_MainPaintKit.IsEraseMode = false;
        m_MainPaintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        // Order matters: the main kit must exist before painting; PaintPimples leaves a current
        // brush that PaintSpaTextures resizes; and AddFaceDirtyMaterials creates paintMat, which
        // the detail kit needs.
        PaintPimples();
        AddFaceDirtyMaterials();
        PaintSpaTextures(SpaCategory.Pouch);
        PaintSpaTextures(SpaCategory.Concealer);

        // The detail kit paints into paintMat's _MainTex at 512x512, starting from white with zero
        // alpha.
        m_DetailPaintKit = new TallenorMakeupPaintKit(paintMat, "_MainTex", 512, 512,new Color( 1f, 1f, 1f, 0f));

        // 找到脸部模型碰撞体
        var headCollider = headRenderer.GetComponent<MeshCollider>();
        // An existing MeshCollider is reused. Otherwise one is added on the skinned mesh's shared
        // mesh, which is the undeformed mesh, so hits follow the rest pose rather than the
        // animated face.
        if (headCollider == null)
        {
            headCollider = headRenderer.gameObject.AddComponent<MeshCollider>();
            headCollider.sharedMesh = headRenderer.sharedMesh;
        }
        m_HeadCollider = headCollider;
    }

    private void AddFaceDirtyMaterials()
    {
        cleanerMat = TallenorLoad.InstantiateOrCreateAssets<Material>("Spa/Mat/spa_cleanser");
        // The four dirt materials take the head's skin colour; the paint material keeps its own.
        cleanerMat.color = skinColor;
        maskMat = TallenorLoad.InstantiateOrCreateAssets<Material>("Spa/Mat/spa_mask");
        maskMat.color = skinColor;
        nosestripMat = TallenorLoad.InstantiateOrCreateAssets<Material>("Spa/Mat/spa_nosestrip");
        nosestripMat.color = skinColor;
        steamMat = TallenorLoad.InstantiateOrCreateAssets<Material>("Spa/Mat/spa_steam");
        steamMat.color = skinColor;
        paintMat = TallenorLoad.InstantiateOrCreateAssets<Material>("Spa/Mat/spa_paint");
        tempHead = role.Dress.GetDressItem("head");

        // The array is the head renderer's material count plus five. Only the first existing
        // material is carried over, into slot 0; slots 1 to 5 take mask, cleanser, nosestrip,
        // steam and paint. For a head with one material, the result is six entries.
        Material[] temp = new Material[tempHead.ItemRenderers[0].materials.Length + 5];
        temp[0] = tempHead.ItemRenderers[0].materials[0];
        temp[1] = maskMat;
        temp[2] = cleanerMat;
        temp[3] = nosestripMat;
        temp[4] = steamMat;
        temp[5] = paintMat;

        // Assigning the whole array is what attaches the materials. EraseTextures later finds them
        // by name.
        tempHead.ItemRenderers[0].materials = temp;

    }

    /// <summary>
    /// Makes two passes over the same positions from SpaData.Instance.m_PimplePos: pimple_001 is
    /// stamped on the Pimple layer and pimple_002 on the PimpleSwab layer. With N positions, that
    /// is N separate strokes per layer, because PaintEnd follows each Paint.
    /// </summary>
    private void PaintPimples()
    {
        string pimpleName = "Spa/pimple_001";
        Texture2D pimpleDepth = Resources.Load(pimpleName, typeof(Texture)) as Texture2D; // 痘痘深度
        Texture2D maskTexture = Texture2D.whiteTexture; // 遮罩
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(SpaCategory.Pimple));// 切换痘痘的绘制通道
        m_MainPaintKit.CurrentBrush = new TallenorMakeupBrush(pimpleDepth);
        m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern(pimpleDepth, TallenorMakeupPattern.FillMode.BrushArea);
        // Size is set after assigning the brush because each new TallenorMakeupBrush starts with its
        // own size.
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
        
        int length = SpaData.Instance.m_PimplePos.Length;
        for (int i = 0; i < length; i++)
        {
            m_MainPaintKit.Paint(SpaData.Instance.m_PimplePos[i]);
            m_MainPaintKit.PaintEnd();
        }
        Resources.UnloadAsset(pimpleDepth);

        // This brush stays current when the method ends. PaintSpaTextures then only resizes it, so
        // it is the brush used for the pouch and concealer stamps.
        pimpleName = "Spa/pimple_002";
        pimpleDepth = Resources.Load(pimpleName, typeof(Texture)) as Texture2D; // 痘痘
        maskTexture = Texture2D.whiteTexture; // 遮罩
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(SpaCategory.PimpleSwab));// 切换痘痘的绘制通道
        m_MainPaintKit.CurrentBrush = new TallenorMakeupBrush(pimpleDepth);
        m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern(pimpleDepth, TallenorMakeupPattern.FillMode.BrushArea);
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
        length = SpaData.Instance.m_PimplePos.Length;
        for (int i = 0; i < length; i++)
        {
            m_MainPaintKit.Paint(SpaData.Instance.m_PimplePos[i]);
            m_MainPaintKit.PaintEnd();
        }
        Resources.UnloadAsset(pimpleDepth);
        pimpleDepth = null;
    }
    
    /// <summary>
    /// Fills a whole category layer from its mask texture using one stamp.
    /// </summary>
    private void PaintSpaTextures(SpaCategory category)
    {
        Texture2D mask = Resources.Load(category.GetMaskName(), typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(category.GetPaintLayer());// 切换通道
        m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern(mask,TallenorMakeupPattern.FillMode.CanvasArea);
        // The brush is sized to twice the screen width (2160 on a 1080-pixel-wide screen) and
        // stamped once at (0.5, 0.5).
        m_MainPaintKit.CurrentBrush.SetSize(Screen.width * 2f);

        m_MainPaintKit.Paint(new Vector2(0.5f, 0.5f));
        m_MainPaintKit.PaintEnd();
        Resources.UnloadAsset(mask);
    }

    /// <summary>
    /// Works on the detail kit and does not set erase mode or a brush size, so the round brush
    /// keeps whatever size another Init method last gave it.
    /// </summary>
    public void InitCleaner()
    {
        m_DetailPaintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        m_DetailPaintKit.CurrentBrush = m_RoundBrush;
    }

    /// <summary>
    /// No canvas layer is selected here, so erasing hits whichever layer was set last. After Init,
    /// that is the Concealer layer, unless EraseTextures or another Init method has switched it
    /// since.
    /// </summary>
    public void InitPimple()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
    }

    /// <summary>
    /// Unlike InitPouch, this uses SetSize(32f) rather than setting Size to a 32x32 vector.
    /// </summary>
    public void InitConcealer()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Concealer.GetPaintLayer());// 切换遮瑕膏绘制通道
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.SetSize(32f);
    }

    public void InitPouch()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Pouch.GetPaintLayer());// 切换眼袋通道
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size= new Vector2(32, 32);
    }

    [SerializeField]
    private SpaGuide m_PimpleGuide;
    [SerializeField]
    private SpaGuide m_PouchGuide;
    /// <summary>
    /// For any category other than Pimple or PimpleSwab, the guide is shown without InitState, so
    /// it keeps the icon state from its previous use.
    /// </summary>
    public void ShowPimpleGuide(SpaCategory category)
    {
        if (category == SpaCategory.Pimple)
        {
            m_PimpleGuide.InitState(m_PimpleData);
        }
        else if (category == SpaCategory.PimpleSwab)
        {
            m_PimpleGuide.InitState(m_PimpleSwabData);
        }
        m_PimpleGuide.gameObject.SetActive(true);
    }

    public void HidePimpleGuide()
    {
        m_PimpleGuide.gameObject.SetActive(false);
    }

    public void ShowPouchGuide()
    {
        // The pouch guide reads its finished indices from shared SpaData, not from a list on this
        // class.
        m_PouchGuide.InitState(SpaData.Instance.m_PouchData.m_FinishedData);
        m_PouchGuide.gameObject.SetActive(true);
    }

    public void HidePouchGuide()
    {
        m_PouchGuide.gameObject.SetActive(false);
    }

    /// <summary>
    /// The four material-backed categories (Cleanser, Mask, Nosestrip, Steam) are hidden by setting
    /// the colour of the first head material whose name contains their key to white with zero
    /// alpha. Every other category has its main-kit layer reset, which leaves that layer as the
    /// current one.
    /// </summary>
    public void EraseTextures(SpaCategory category)
    {
        if(category==SpaCategory.Cleanser)
        {
            for (int i = 0; i < tempHead.ItemRenderers[0].materials.Length; i++)
            {
                if(tempHead.ItemRenderers[0].materials[i].name.Contains(SPA_CLEANSER))
                {
                    tempHead.ItemRenderers[0].materials[i].color = new Color(1, 1, 1, 0);
                    break;
                }
            }
        }
        else if(category==SpaCategory.Mask)
        {
            for (int i = 0; i < tempHead.ItemRenderers[0].materials.Length; i++)
            {
                if (tempHead.ItemRenderers[0].materials[i].name.Contains(SPA_MASK))
                {
                    tempHead.ItemRenderers[0].materials[i].color = new Color(1, 1, 1, 0);
                    break;
                }
            }
        }
        else if(category==SpaCategory.Nosestrip)
        {
            for (int i = 0; i < tempHead.ItemRenderers[0].materials.Length; i++)
            {
                if (tempHead.ItemRenderers[0].materials[i].name.Contains(SPA_NOSESTRIP))
                {
                    tempHead.ItemRenderers[0].materials[i].color = new Color(1, 1, 1, 0);
                    break;
                }
            }
        }
        else if(category==SpaCategory.Steam)
        {
            for (int i = 0; i < tempHead.ItemRenderers[0].materials.Length; i++)
            {
                if (tempHead.ItemRenderers[0].materials[i].name.Contains(SPA_STEAM))
                {
                    tempHead.ItemRenderers[0].materials[i].color = new Color(1, 1, 1, 0);
                    break;
                }
            }
        }
        else
        {
            m_MainPaintKit.SetCurrentCanvasLayer(category.GetPaintLayer());
            m_MainPaintKit.ResetCurrentLayer();
        }
    }

    public bool IsTouchFace(Vector3 screenPos)
    {
        // The hit is used only for the debug line, which is drawn for one second. The returned
        // result comes from a separate test against the main camera.
        var hit = CCCollider.GetColliderHit(m_HeadCollider, screenPos);
        Debug.DrawLine(Camera.main.transform.position, hit.point,Color.red,1);
        return CCCollider.IsTouchCollider(Camera.main, m_HeadCollider, screenPos);
    }
    public void PlayFaceEffect()
    {
        // The effect is parented to this object's parent at a fixed local offset and rotation, and
        // a click sound plays with it.
        var particle = TallenorLoad.Instantiate("particle_spa_face", transform.parent.transform);
        particle.transform.localPosition = new Vector3(-0.007f, 1.0724f, 0.1133f);
        particle.transform.localEulerAngles = new Vector3(0, 1, 0);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15);
    }

    public void FaceToCamera()
    {
        // Turns the role to Euler (0, 0, 0) over 0.3 seconds with linear easing.
        CCAction.RotateTo(this.role.gameObject, new Vector3(0, 0, 0), 0.3f, LeanTweenType.linear);
    }

    public void SetEyeOpenEnable(bool enable)
    {
        // Auto-switching is updated on every call, but a clip plays only when the eye state
        // changes. For example, calling with false twice plays CloseEyes once.
        spaAnimtion.SetAutoSwithEnable(enable);

        if (IsEyeOpen == enable)
            return;

        IsEyeOpen = enable;

        if (enable)
        {
            spaAnimtion.Play(m_SpaData.CA_Spa_OpenEyes);
        }
        else
        {
            spaAnimtion.Play(m_SpaData.CA_Spa_CloseEyes);
        }
    }

    public void Clear()
    {
        // Clears the textures of both kits; the kits themselves are kept.
        m_MainPaintKit.CleanTexture();
        m_DetailPaintKit.CleanTexture();
    }
    
}
