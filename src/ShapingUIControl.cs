/*
 * Drives the shaping panel's two scroll lists: Init loads six whole-face presets and creates one
 * button per shaping category, then dispatches a click on the first. Each category click slides
 * the old item grid away and rebuilds it with buttons for that category, preselecting the one
 * whose index matches the stored role info. Eyebrow and eye color lists use makeup item buttons
 * and MakeupNewControl; the other categories use shaping item buttons. Item clicks write the
 * choice into shapingRoleData and apply it to the current role, with a particle burst and a sound
 * for shaping items.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using System.Collections.Generic;
using ZenmeNia;
using Game;

public class ShapingUIControl : GameView
{
    [SerializeField]
    private TallenorScrollControl m_CategoryScroll;

    [SerializeField]
    private TallenorScrollControl m_ItemScroll;

    /// <summary>
    /// The category whose items fill the grid; repeat clicks on it are ignored, and GetItemButton
    /// only answers for it.
    /// </summary>
    private ShapingCategoryButton m_CurCategoryButton;

    [SerializeField]
    private MakeupNewControl m_MakeupControl;

    /// <summary>
    /// Buttons of the current grid: shaping buttons for ordinary categories, makeup buttons for
    /// eyebrow and eye color. Each rebuild clears the matching list.
    /// </summary>
    private List<ShapingItemButton> m_ButtonList = new List <ShapingItemButton>();
    private List<MakeupItemButton> m_MakeupButtonList = new List<MakeupItemButton>();

    [SerializeField]
    private ParticleSystem m_ParticleFace;
    [SerializeField]
    private ParticleSystem m_ParticleEye;
    [SerializeField]
    private ParticleSystem m_ParticleNose;
    [SerializeField]
    private ParticleSystem m_ParticleMouth;

    
    [Inject]
    public ShapingCategoryClickSignal categoryClickSignal { get; set; }
    [Inject]
    public ShapingItemClickSignal shapingItemClickSignal { get; set; }

    [Inject]
    public MakeupItemClickSignal makeupItemClickSignal { get; set; }

    [Inject]
    public ShapingRoleData shapingRoleData { get; set; }

    [Inject]
    public ShapingData shapingData { get;set; }

    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    [Inject]
    public Game.GameGlobalData globalData { get; set; }

    public List<ShapingItemButton> ButtonList
    {
        get
        {
            return m_ButtonList;
        }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        categoryClickSignal.AddListener(OnCategoryClick);
        shapingItemClickSignal.AddListener(OnShapingItemClick);
        makeupItemClickSignal.AddListener(OnMakeupItemClick);
    }

    protected override void RemoveListeners()
    {
        categoryClickSignal.RemoveListener(OnCategoryClick);
        shapingItemClickSignal.RemoveListener(OnShapingItemClick);
        makeupItemClickSignal.RemoveListener(OnMakeupItemClick);
        base.RemoveListeners();
    }

    public void Init()
    {
        InitRoleFaceData();
        InitCategories();
    }

    private void InitCategories() 
    {
        List<ShapingCategoryData> list = shapingData.GetCategoryList();
        ShapingCategoryButton first = null;
        for (int i = 0; i < list.Count; i++)
        {
            ShapingCategoryButton btn = ShapingCategoryButton.Create(list[i], m_CategoryScroll.GridGroup.transform);
			// Only the first created button is kept, to be selected once the grid is sized.
			if (first == null)
			{
				first = btn;
			}
            btn.ClearButtonState();
        }
        // InitSize runs after all buttons exist, and the grid component is then disabled and
        // re-enabled so its OnDisable and OnEnable run with the new children.
        m_CategoryScroll.InitSize();
        m_CategoryScroll.GridGroup.enabled = false; 
        m_CategoryScroll.GridGroup.enabled = true;
		if (first != null)
		{
			// Going through the signal makes the first list build the same way a user click does,
			// and the scene manager's listener also turns the role to the camera. With no
			// categories nothing is dispatched.
			categoryClickSignal.Dispatch(first);
		}

    }
    /// <summary>
    /// Whole-face presets indexed by the m_Index of a Role item in ChangeRoleAllShapingSet, so Role
    /// item indexes must fall within the list.
    /// </summary>
    private List<ShapingWholeFaceData> m_RoleDataList = new List<ShapingWholeFaceData>();
    private void InitRoleFaceData()
    {
        // Each block builds one preset; its numbers are passed unchanged as indexes to the shaping
        // setters, the hair color and the makeup textures.
        ShapingWholeFaceData  data = new ShapingWholeFaceData();
        data.eyeball = 0;
        data.eyebrow =0;
        data.skincolor = 1;
        data.facesize = 1;
        data.eyesize = 5;
        data.nosesie =1;
        data.mouthsize =0;
        data.hairColorIndex = 1;
        data.hairID = "hair_021_001";
        m_RoleDataList.Add(data);

        data = new ShapingWholeFaceData();
        data.eyeball = 4;
        data.eyebrow = 5;
        data.skincolor = 6;
        data.facesize = 4;
        data.eyesize = 1;
        data.nosesie =4;
        data.mouthsize =2;
        data.hairColorIndex = 10;
        data.hairID = "hair_013_001";
        m_RoleDataList.Add(data);

        data = new ShapingWholeFaceData();
        data.eyeball = 2;
        data.eyebrow =0;
        data.skincolor = 0;
        data.facesize = 3;
        data.eyesize = 4;
        data.nosesie =3;
        data.mouthsize =3;
        data.hairColorIndex = 8;
        data.hairID = "hair_012_001";
        m_RoleDataList.Add(data);

        data = new ShapingWholeFaceData();
        data.eyeball = 1;
        data.eyebrow =0;
        data.skincolor = 3;
        data.facesize = 2;
        data.eyesize = 2;
        data.nosesie =0;
        data.mouthsize =1;
        data.hairColorIndex = 21;
        data.hairID = "hair_000_001";
        m_RoleDataList.Add(data);

        data = new ShapingWholeFaceData();
        data.eyeball = 8;
        data.eyebrow =0;
        data.skincolor = 5;
        data.facesize = 5;
        data.eyesize = 3;
        data.nosesie =5;
        data.mouthsize =5;
        data.hairColorIndex = 17;
        data.hairID = "hair_003_001";
        m_RoleDataList.Add(data);

        data = new ShapingWholeFaceData();
        data.eyeball = 1;
        data.eyebrow =0;
        data.skincolor = 0;
        data.facesize = 0;
        data.eyesize = 0;
        data.nosesie =2;
        data.mouthsize =3;
        data.hairColorIndex = 20;
        data.hairID = "hair_022_001";
        m_RoleDataList.Add(data);
    }

    public void CleanCategory() {
        // Only category buttons are destroyed; the item grid and m_CurCategoryButton keep their
        // state until the next category click.
        var categoryButtons = m_CategoryScroll.GetComponentsInChildren<ShapingCategoryButton>();
        foreach (var btn in categoryButtons) {
            Destroy(btn.gameObject);
        }
    }
    
    private void OnCategoryClick(ShapingCategoryButton pButton)
    {
        // A repeat click on the active category neither rebuilds nor re-animates the grid.
        if (m_CurCategoryButton == pButton)
        {
            return;
        }
        m_CurCategoryButton = pButton;
        StartCoroutine(UpdateItemList(pButton.CategoryData));
        // Eyebrow and eye color also hand the makeup control the matching makeup category data;
        // other categories leave it unchanged.
        if (pButton.CategoryData.Category == ShapingCategory.Eyebrow)
        {
            m_MakeupControl.SetCategoryData(TallenorRoot.GetInstance<ITallenorMakeupData>(null).GetCategoryData(TallenorMakeupCategory.Eyebrow));
        }
        else if (pButton.CategoryData.Category == ShapingCategory.Eyecolor)
        {
            m_MakeupControl.SetCategoryData(TallenorRoot.GetInstance<ITallenorMakeupData>(null).GetCategoryData(TallenorMakeupCategory.Eyecolor));
        }
    }

    private IEnumerator UpdateItemList(ShapingCategoryData data)
    {
        // All touch input is off for the whole swap, so no other click lands mid-rebuild; the old
        // grid slides 768 units down over 0.3 s before it is cleared.
        TallenorMainController.Instance.TouchEnable = false;
        m_ItemScroll.ScrollRect.enabled = false;
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        m_ItemScroll.Clear();
        // One frame passes after clearing and another after building, before scrolling and touch
        // come back.
        yield return new WaitForEndOfFrame();
        InitCategoryItems(data.Category);
        yield return new WaitForEndOfFrame();
        m_ItemScroll.ScrollRect.enabled = true;
        TallenorMainController.Instance.TouchEnable = true;
    }

    private void InitCategoryItems(ShapingCategory category)
    {
        // Grid layout comes from the category before any button is created.
        m_ItemScroll.GridGroup.SetInfo(ShapingData.GetGridInfo (category));
        if (category == ShapingCategory.Eyebrow || category == ShapingCategory.Eyecolor)
        {
            List<TallenorMakeupItemData> ItemList = shapingData.GetMakeupItemList(category);
            string path = shapingData.GetCategoryData(category).m_ItemPrefabsPath;
            TallenorMakeupCategory makeupCategory = TallenorMakeupCategory.Eyebrow;
            if (category == ShapingCategory.Eyecolor)
            {
                makeupCategory = TallenorMakeupCategory.Eyecolor;
            }
            // The value read here is replaced by the switch below for both categories in this
            // branch, so the selection follows curRoleInfos.
            int index = MakeupRoleData.Instance.GetTextureIndex(makeupCategory);
            switch (category)
            {
                case ShapingCategory.Eyebrow:
                    index = globalData.curRoleInfos.eyebrow;
                    break;
                case ShapingCategory.Eyecolor:
                     index = globalData.curRoleInfos.eyeball;
                    break;
            }

            m_MakeupButtonList.Clear();
            if (ItemList != null)
            {
                for (int i = 0; i < ItemList.Count; ++i)
                {
                    TallenorMakeupItemData data = ItemList[i];
                    MakeupItemButton button = MakeupItemButton.Create(path, m_ItemScroll.GridGroup.transform);
                    button.InitInfo(data);
                    m_MakeupButtonList.Add(button);

                    // Selection is by item index, not position: with curRoleInfos.eyebrow at 5,
                    // the button whose m_Index is 5 is selected and also written back into
                    // MakeupRoleData; if none matches, every button starts unselected.
                    if (data.m_Index == index)
                    {
                        m_MakeupControl.SetSelectButton(button);
                        MakeupRoleData.Instance.SetData(button.MakeupItemData);
                    }
                    else
                    {
                        button.SetUnselected();
                    }
                }
            }
        }
        else
        {
            List<ShapingItemData> ItemList = shapingData.GetItemList(category);
            string path = shapingData.GetCategoryData(category).m_ItemPrefabsPath;
            // Categories not in the switch keep shapingRoleData's stored index. Role uses -1, so
            // no preset starts selected unless an item has index -1.
            int index = shapingRoleData.GetTextureIndex(category);

            switch (category)
            {
                case ShapingCategory.Role:
                    index = -1;
                    break;
                case ShapingCategory.Eye:
                    index = globalData.curRoleInfos.eyesize;
                    break;
                case ShapingCategory.Face:
                    index = globalData.curRoleInfos.facesize;
                    break;
                case ShapingCategory.Mouth:
                    index = globalData.curRoleInfos.mouthsize;
                    break;
                case ShapingCategory.Nose:
                    index = globalData.curRoleInfos.nosesie;
                    break;
                case ShapingCategory.Skin:
                    index = globalData.curRoleInfos.skincolor;
                    break;
            }

            m_ButtonList.Clear();
            if (ItemList != null)
            {
                for (int i = 0; i < ItemList.Count; ++i)
                {
                    ShapingItemData data = ItemList[i];
                    ShapingItemButton button = ShapingItemButton.Create(path, m_ItemScroll.GridGroup.transform);
                    button.InitInfo(data);
                    m_ButtonList.Add(button);

                    if (data.m_Index == index)
                    {
                        SetSelectButton(button);
                        // Writing the preselected item into shapingRoleData makes a later click on
                        // it a no-op in OnShapingItemClick.
                        shapingRoleData.SetData(button.ShapingItemData);
                    }
                    else
                    {
                        button.SetUnselected();
                    }
                }
            }
        }
        // Sizing and enabling the grid wait until every button exists.
        m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
    }

    /// <summary>
    /// Returns null when the category is not the one on screen or no shaping button has that
    /// texture index; makeup buttons are never searched.
    /// </summary>
    public ShapingItemButton GetItemButton(ShapingCategory category, int textureIndex)
    {
        if (m_CurCategoryButton.CategoryData.Category != category)
        {
            return null;
        }
        foreach (ShapingItemButton limButton in m_ButtonList)
        {
            if (limButton.ShapingItemData.m_Index == textureIndex)
            {
                return limButton;
            }
        }
        return null;
    }

    private ShapingItemButton m_SelectedButton;
    /// <summary>
    /// The new button is selected before the old one is cleared, so picking the same button again
    /// leaves it selected.
    /// </summary>
    public void SetSelectButton(ShapingItemButton button)
    {
        button.SetSelected();
        if (m_SelectedButton != null && m_SelectedButton != button)
        {
            m_SelectedButton.SetUnselected();
        }
        m_SelectedButton = button;
    }
    

    public void OnShapingItemClick(ShapingItemButton button)
    {
        // Clicking an item already stored in shapingRoleData does nothing: no reapply, particles
        // or sound.
        if (shapingRoleData.ContainsData(button.ShapingItemData))
        {
            return;
        }
        shapingRoleData.SetData(button.ShapingItemData);
        SetSelectButton(button);
        switch (button.ShapingItemData.Category)
        {
            case ShapingCategory.Role:
                // A Role item applies a whole preset, and its m_Index picks the entry in
                // m_RoleDataList.
                ChangeRoleAllShapingSet(button.ShapingItemData.m_Index);
                m_ParticleFace.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03); 
                break;
            case ShapingCategory.Skin:
                shapingRoleData.SetSkinColor(roleControl.CurRole, button.ShapingItemData.m_Index, true);
                // Skin, face and role changes share the face particle; eye, nose and mouth each
                // have their own.
                m_ParticleFace.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;
            case ShapingCategory.Face:
                shapingRoleData.SetFaceSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
                m_ParticleFace.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;
            case ShapingCategory.Eye:
                shapingRoleData.SetEyeSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
                m_ParticleEye.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;
            case ShapingCategory.Nose:
                shapingRoleData.SetNoseSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
                m_ParticleNose.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;
            case ShapingCategory.Mouth:
                shapingRoleData.SetMouthSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
                m_ParticleMouth.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_03);
                break;
        }

    }

    /// <summary>
    /// Applies one preset in a fixed order: hair model, then hair color saved into curRoleInfos
    /// before the material is set, then skin, face, eye, nose and mouth sizes, eyeball and eyebrow
    /// in the role data, and finally the matching makeup textures. For index 1 that is hair_013_001
    /// with color 10, skin 6, face 4, eye 1, nose 4, mouth 2, eyeball 4 and eyebrow 5.
    /// </summary>
    private void ChangeRoleAllShapingSet(int index)
    {
        ShapingWholeFaceData data = m_RoleDataList[index];

        roleControl.CurRole.Dress.AddDressItem(data.hairID, (System.Action<TallenorDressItemModelSet>)null);
        globalData.curRoleInfos.hairColorIndex = data.hairColorIndex;
        HairColorData.Instance.SetHairMaterial(roleControl.CurRole, data.hairColorIndex);

        shapingRoleData.SetSkinColor(roleControl.CurRole, data.skincolor, true);
        shapingRoleData.SetFaceSize(roleControl.CurRole, data.facesize, true);
        shapingRoleData.SetEyeSize(roleControl.CurRole, data.eyesize, true);
        shapingRoleData.SetNoseSize(roleControl.CurRole, data.nosesie, true);
        shapingRoleData.SetMouthSize(roleControl.CurRole, data.mouthsize, true);
        shapingRoleData.SetEyeBall(roleControl.CurRole, data.eyeball);
        shapingRoleData.SetEyeBrow(roleControl.CurRole, data.eyebrow);

        MakeupNewControl.ChangeMakeupTexture(roleControl.CurRole, TallenorMakeupCategory.Eyecolor, data.eyeball);
        MakeupNewControl.ChangeMakeupTexture(roleControl.CurRole, TallenorMakeupCategory.Eyebrow, data.eyebrow);
    }

    /// <summary>
    /// Only eye color and eyebrow clicks are stored; other makeup categories fall through with no
    /// effect here.
    /// </summary>
    public void OnMakeupItemClick(MakeupItemButton button)
    {
        switch (button.MakeupItemData.Category)
        {
            case TallenorMakeupCategory.Eyecolor:
                shapingRoleData.SetEyeBall(roleControl.CurRole, button.MakeupItemData.m_Index);
                break;
            case TallenorMakeupCategory.Eyebrow:
                shapingRoleData.SetEyeBrow(roleControl.CurRole, button.MakeupItemData.m_Index);
                break;
        }
    }
}
