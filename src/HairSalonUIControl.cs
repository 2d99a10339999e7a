/*
 * Controls the hair salon menu. Show slides the panel in, then selects the first category; a
 * category click sets cameras, rotate collider and brush size, then rebuilds the item grid in a
 * coroutine. Style clicks change the hair and repaint the saved color, color clicks hand paint
 * data to manual painting, and auto-color clicks spray, paint and save the color at once. Each
 * category's first use is scored once through StarScore, while CheckNewItems and RefreshNew decide
 * the new badges from purchases and the semester list in recordStateModel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using Game;
using TabTale;
using strange.extensions.signal.impl;
using System;

public class HairSalonUIControl : GameView
{
    [SerializeField]
    TallenorScrollControl m_ItemScroll;

    [SerializeField]
    HairSalonRoleControl m_RoleControl;

    [SerializeField]
    HairPaintColorControl m_PaintColorControl;

    [SerializeField]
    HairSalonRotateControl m_RotateControl;

    [SerializeField]
    HairPaintGuide m_PaintGuide;

    [SerializeField]
    GameObject m_MainCamera;
    [SerializeField]
    GameObject m_MirroCamera;

    [SerializeField]
    GameObject m_ColorShower;

    /// <summary>
    /// The selected button of each kind; each click handler unselects the previous one before
    /// storing the new one.
    /// </summary>
    private HairSalonCategoryButton m_SelectedCategoryButton;
    private HairSalonItemButton m_SelectedItemButton;
    private HairSalonColorButton m_SelectedColorButton;
    private HairSalonColorAutoButton m_SelectedColorAutoButton;
    private HairPaintingData m_PaintData;
    /// <summary>
    /// Filled only for hairstyle buttons; color buttons are not recorded here.
    /// </summary>
    private List<HairSalonItemButton> m_ButtonList = new List<HairSalonItemButton>();
    /// <summary>
    /// Index of the chosen hairstyle, starting at 0; CreateItemButton marks the button with this
    /// index as selected whenever the list is rebuilt.
    /// </summary>
    private int m_HairIndex;

    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }

    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public TallenorStoreUpdateStateSignal storeUpdate { get; set; }

    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    public HairPaintingData PaintData
    {
        get
        {
            return m_PaintData;
        }
    }
    private int m_PaintGuideCount;
    /// <summary>
    /// Set the first time HairColor opens and never cleared; from then on, opening HairDress moves
    /// the cameras back to the dress view.
    /// </summary>
    private bool clickedcolor;
    protected override void Start()
    {
        base.Start();
        // Badge state is computed before the category buttons get their callbacks.
        CheckNewItems();
        InitCategory();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        // RefreshNew reruns the badge check each time the store update signal fires.
        storeUpdate.AddListener(RefreshNew);
    }

    protected override void RemoveListeners()
    {
        // Unsubscribed before the base removal, mirroring AddListeners.
        storeUpdate.RemoveListener(RefreshNew);
        base.RemoveListeners();
    }

    public void InitCategory()
    {
        // Only wires callbacks; the first selection happens later in Show.
        var categories = GetComponentsInChildren<HairSalonCategoryButton>();
        for (int i = 0; i < categories.Length; i++)
        {
            categories[i].onCategoryClick = OnCategoryClick;
        }
    }
    private void OnCategoryClick(HairSalonCategoryButton button)
    {
        // Selection is single, and the new button must be stored before UpdateList runs because
        // LoadtemList reads the category from m_SelectedCategoryButton.
        if (m_SelectedCategoryButton != null)
        {
            m_SelectedCategoryButton.SetUnSeclected();
        }
        button.SetSelected();
        m_SelectedCategoryButton = button;
        // HairDress hides the paint guide and uses a tall rotate collider, 712 by 700, centred at
        // y 280.
        if (button.category == HairsalonCategory.HairDress)
        {
            m_PaintGuide.HideGuide();
            m_RotateControl.m_RotateCollider.center = new Vector3(0f, 280f, 0f);
            m_RotateControl.m_RotateCollider.size = new Vector3(712f, 700f , 0f);
            // The cameras only need moving back if the HairColor branch has moved the main camera
            // closer.
            if (clickedcolor)
            {
                LeanTween.moveLocal(m_MainCamera, new Vector3(0.07f, 1.164f, -0.783f), 0.4f);
                LeanTween.moveLocal(m_MirroCamera, new Vector3(-0.371f, 1.175f, 1.022f), 0.4f);
                switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop,true);
            }
            // Cancelling first keeps a running shower tween from overriding this move; y 190 is
            // the position both manual categories use, while HairColorAuto uses y 5.
            LeanTween.cancel(m_ColorShower);
            LeanTween.moveLocalY(m_ColorShower, 190f, 0.4f);
        }
        else if (button.category == HairsalonCategory.HairColor)
        {
            // HairColor uses a small brush of 100 for hand painting, a short collider of 712 by
            // 160 centred at y -26, and pulls the main camera closer, z -0.678 against -0.783.
            m_PaintColorControl.BrushSize = 100f;
            m_RotateControl.m_RotateCollider.center = new Vector3(0f, -26f, 0f);
            m_RotateControl.m_RotateCollider.size = new Vector3(712f, 160f, 0f);
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);
            LeanTween.moveLocal(m_MainCamera, new Vector3(0.07f, 1.125f, -0.678f), 0.4f);
            LeanTween.moveLocal(m_MirroCamera, new Vector3(-0.371f, 1.175f, 1.022f), 0.4f);
            LeanTween.cancel(m_ColorShower);
            LeanTween.moveLocalY(m_ColorShower, 190f, 0.4f);
            clickedcolor=true;

        }
        else if(button.category == HairsalonCategory.HairColorAuto)
        {
            // HairColorAuto uses brush 2048 and the dress camera positions, and lowers the shower
            // to y 5, where HairAutoColor animates it.
            m_PaintGuide.HideGuide();
            m_PaintColorControl.BrushSize = 2048f;
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop,true);
            LeanTween.moveLocal(m_MainCamera, new Vector3(0.07f, 1.164f, -0.783f), 0.4f);
            LeanTween.moveLocal(m_MirroCamera, new Vector3(-0.371f, 1.175f, 1.022f), 0.4f);
            LeanTween.cancel(m_ColorShower);
            LeanTween.moveLocalY(m_ColorShower, 5f, 0.4f);
        }
        // The rebuild runs as a coroutine after the category is stored.
        StartCoroutine(UpdateList());
        // Hand painting is enabled only in HairColor.
        m_RotateControl.SetPaintEnable(button.category == HairsalonCategory.HairColor);
    }

    IEnumerator UpdateList()
    {
        // Scrolling stays off while the grid slides to y -1675 over 0.3 seconds and is rebuilt.
        m_ItemScroll.ScrollRect.enabled = false;
        var rectTrans = m_ItemScroll.GridGroup.GetComponent<RectTransform>();
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -1675, 0.3f,LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        m_ItemScroll.Clear();
        // The frame yields place the clear, the rebuild and the height read on separate frames.
        yield return new WaitForEndOfFrame();
        LoadtemList();
        yield return new WaitForEndOfFrame();
        // Sets the grid's local y to minus half its height, so each rebuilt list starts from the
        // same offset.
        m_ItemScroll.GridGroup.transform.localPosition = new Vector3(m_ItemScroll.GridGroup.transform.localPosition.x, -rectTrans.GetHeight() / 2.0f,0.0f);
        m_ItemScroll.ScrollRect.enabled = true;
    }

    private void LoadtemList()
    {
        // Needs a selected category; the grid layout also comes from it.
        var category = m_SelectedCategoryButton.category;
        m_ButtonList.Clear();
        m_ItemScroll.GridGroup.SetInfo(category.GetGridInfo());
        if (category == HairsalonCategory.HairDress)
        {
            int count = category.GetItemCount();
            for (int i = 0; i <= count; i++)
            {
                HairSalonItemButton button = CreateItemButton(category, i);
                m_ButtonList.Add(button);
                // A button gets the new badge when it is IAP-locked and CheckNewItems saw the
                // all-items purchase, or when its semester is in needNewSemestersList, in both
                // cases only if its name is not yet in newItemsUsedList.
                if (button.selfPropertyLockType == TallenorLockType.IAP && unLockedNeedNew && !HairSalonData.Instance.newItemsUsedList.Contains(button.selfName))
                {
                    button.ShowNew();
                }
                if (needNewSemestersList.Contains(button.selfSemester) && !HairSalonData.Instance.newItemsUsedList.Contains(button.selfName))
                {
                    button.ShowNew();
                }
            }
        }
        else if (category == HairsalonCategory.HairColor)
        {
            // Buttons follow the sort array: texture_index is the stored value and sort_index the
            // 1-based position, so sortArray {4, 2} gives buttons (4, 1) and (2, 2).
            int[] sortArray = category.GetSortArray();
            int count = sortArray.Length;
            for (int i = 0; i < count; i++)
            {
                int valueItem = sortArray[i];
                HairSalonColorButton colorButton = CreateColorButton(valueItem, i + 1);
                if (colorButton.selfPropertyLockType == TallenorLockType.IAP && unLockedNeedNew && !HairSalonData.Instance.newItemsUsedList.Contains(colorButton.selfName))
                {
                    colorButton.ShowNew();
                }
                if (needNewSemestersList.Contains(colorButton.selfSemester) && !HairSalonData.Instance.newItemsUsedList.Contains(colorButton.selfName))
                {
                    colorButton.ShowNew();
                }
            }
        }
        else if(category == HairsalonCategory.HairColorAuto)
        {
            // Reuses the HairColor sort array, so both color lists show the same colors in the
            // same order.
            int[] sortArray = HairsalonCategory.HairColor.GetSortArray();
            int count = sortArray.Length;
            for (int i = 0; i < count; i++)
            {
                int valueItem = sortArray[i];
                HairSalonColorAutoButton colorAutoButton = CreateAutoColorButton(valueItem, i + 1);
                if (colorAutoButton.selfPropertyLockType == TallenorLockType.IAP && unLockedNeedNew && !HairSalonData.Instance.newItemsUsedList.Contains(colorAutoButton.selfName))
                {
                    colorAutoButton.ShowNew();
                }
                if (needNewSemestersList.Contains(colorAutoButton.selfSemester) && !HairSalonData.Instance.newItemsUsedList.Contains(colorAutoButton.selfName))
                {
                    colorAutoButton.ShowNew();
                }
            }
        }
        // Sizing and enabling the grid come after every button exists.
        m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
    }

    private HairSalonItemButton CreateItemButton(HairsalonCategory category, int pIconIndex)
    {
        HairSalonItemButton button = HairSalonItemButton.Create(m_ItemScroll.GridGroup.transform);
        button.InitInfo(pIconIndex);
        button.SetUnSelected();
        button.onHairItemClick = OnItemButtonClick;

        // Restores the hairstyle selection when the HairDress list is rebuilt.
        if (m_HairIndex == pIconIndex)
        {
            button.SetSelected();
            m_SelectedItemButton = button;
        }
        return button;
    }

    private HairSalonColorButton CreateColorButton(int texture_index, int sort_index)
    {
        HairSalonColorButton button = HairSalonColorButton.Create(m_ItemScroll.GridGroup.transform);
        button.InitInfo(m_PaintColorControl, texture_index, sort_index);
        button.SetUnSelected();
        button.onHairColorClick = OnColorButtonClick;
        return button;
    }

    private void OnItemButtonClick(HairSalonItemButton button)
    {
        // Clicking the selected style again does nothing.
        if (button == m_SelectedItemButton)
        {
            return;
        }

        if (m_SelectedItemButton != null)
        {
            m_SelectedItemButton.SetUnSelected();
        }
        button.SetSelected();
        m_SelectedItemButton = button;

        // Stored so a rebuilt list reselects this button.
        m_HairIndex = button.texture_index;
        // Picks one of two reaction animations with even odds.
        var switchData = UnityEngine.Random.value > 0.5f ? HairSalonData.Instance.CA_Salon_Look : HairSalonData.Instance.CA_Salon_Mirror01;
        switchAnimation.Dispatch(switchData,true);
        m_RoleControl.SetHair(button.texture_index, true);
        m_RoleControl.PlayFinishedEffect();
        // The saved hair color is reapplied: the paint control is reinitialised for the new hair
        // texture, then one white-brush stamp at the UV centre, 1024 wide for texture 21 and 512
        // otherwise, repaints it before the previous brush returns. Without saved paint data the
        // hair is only reinitialised.
        var paintData = HairColorData.Instance.GetPaintData(gameGlobalData.curRoleInfos.hairColorIndex);
        if (paintData != null)
        {
            m_PaintColorControl.SetPaintData(paintData);
            m_PaintColorControl.Init(m_RoleControl.HairRenderer, button.texture_index);
            tempBrush = m_PaintColorControl.PaintKit.CurrentBrush;
            if (button.texture_index == 21)
            {
                m_PaintColorControl.PaintKit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(1024, 1024), Color.gray);
            }
            else
            {
                m_PaintColorControl.PaintKit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(512, 512), Color.gray);
            }
            m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f, 0.5f));
            m_PaintColorControl.PaintKit.CurrentBrush = null;
            m_PaintColorControl.PaintKit.CurrentBrush =tempBrush;
        }
        else
        {
            m_PaintColorControl.Init(m_RoleControl.HairRenderer, button.texture_index);
        }
        
        // The HairDress score is sent on the first style change only.
        if (!sendShapeGold)
        {
            sendShapeGold = true;
            StarScore(HairsalonCategory.HairDress);
        }
    }

    private bool sendShapeGold;

    private TallenorMakeupBrush tempBrush;
    private void OnColorButtonClick(HairSalonColorButton button)
    {
        if (button == m_SelectedColorButton)
        {
            return;
        }

        if (m_SelectedColorButton != null)
        {
            m_SelectedColorButton.SetUnSelected();
        }
        button.SetSelected();
        m_SelectedColorButton = button;

        // Kept for RecordPaintColorIndex; the paint control gets the same data for hand painting
        // and the guide plays.
        m_PaintData = button.PaintData;
        m_PaintColorControl.SetPaintData(button.PaintData);
        m_PaintGuide.PlayGuide();
    }

    private HairSalonColorAutoButton CreateAutoColorButton(int texture_index, int sort_index)
    {
        HairSalonColorAutoButton button = HairSalonColorAutoButton.Create(m_ItemScroll.GridGroup.transform);
        button.InitInfo(texture_index, sort_index);
        button.SetUnSelected();
        button.onHairColorClick = OnColorButtonAutoClick;
        return button;
    }

    private void OnColorButtonAutoClick(HairSalonColorAutoButton button)
    {
        if (button == m_SelectedColorAutoButton)
        {
            return;
        }

        if (m_SelectedColorAutoButton != null)
        {
            m_SelectedColorAutoButton.SetUnSelected();
        }
        button.SetSelected();
        m_SelectedColorAutoButton = button;

        // Stopping the running spray means a quick second click only paints and saves the latest
        // color, though tweens already started still finish.
        if(autoColorCor != null)
        {
            StopCoroutine(autoColorCor);
        }
        autoColorCor = StartCoroutine(HairAutoColor(button));
    }

    Coroutine autoColorCor;

    IEnumerator HairAutoColor(HairSalonColorAutoButton button)
    {
        Color color = Color.white;
        // texture_index is 1-based here: index 1 reads ParticleColors[0], prefixed with # for HTML
        // color parsing.
        ColorUtility.TryParseHtmlString("#" + HairColorData.Instance.ParticleColors[button.texture_index - 1], out color);
        // The shower stretches to 1.2 and drops to y -5 in 0.1 seconds; when that ends, the
        // colored spray effect and sound play and the shower returns to y 12 and scale 1.
        LeanTween.scaleX(m_ColorShower, 1.2f, 0.1f);
        LeanTween.moveLocalY(m_ColorShower, -5f, 0.1f).setEase(LeanTweenType.easeOutBack).setOnComplete(()=> 
        {
            m_RoleControl.PlayPaintHairEffect(color);
            TallenorAudio.PlaySound("sfx/hair_09_spray", false);
            LeanTween.moveLocalY(m_ColorShower, 12f, 0.1f);
            LeanTween.scaleX(m_ColorShower, 1f, 0.1f);
        }
        );
        // The 0.2-second wait lets the spray play before the hair changes color.
        yield return new WaitForSeconds(0.2f);
        PaintColor(button.PaintData, button.texture_index);
        m_RoleControl.PlayFinishedEffect();
        // The choice is saved to the role data here, while manual painting saves through
        // RecordPaintColorIndex.
        gameGlobalData.curRoleInfos.hairColorIndex = button.texture_index;
        gameGlobalData.SaveRoleInfos();
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Mirror01,true);
        // The auto-color score is sent once.
        if (!isClickAutoColor)
        {
            StarScore(HairsalonCategory.HairColorAuto);
            isClickAutoColor = true;
        }
    }

    [SerializeField]
    GameObject progressBar;
    public void Show()
    {
        // No category stays selected until the slide-in finishes.
        m_ItemScroll.Clear();
        m_SelectedCategoryButton = null;
        var categoryButtons = GetComponentsInChildren<HairSalonCategoryButton>();
        foreach (var button in categoryButtons)
        {
            button.SetUnSeclected();
        }

        LeanTween.cancel(gameObject);
        // The offset is relative, so each Show call moves the progress bar another 150 units left.
        LeanTween.moveLocalX(progressBar, progressBar.transform.localPosition.x - 150f, 0.5f);
        // Category setup waits for the 0.5-second slide to x -61; only then is dragging allowed,
        // locks set and the first category selected, which builds its list.
        LeanTween.moveLocalX(gameObject, -61f, 0.5f).setOnComplete(() =>
        {
            HairSalonData.Instance.canDrag = true;
            InitLock(categoryButtons);
            OnCategoryClick(categoryButtons[0]);
            m_RotateControl.Show();
        });
        var animData = m_RoleControl.Role.Animation.SceneAnimData as HairSalonAnimationData;
        animData.SetPoseEnable(false);
        m_RotateControl.SetRotateEnable(true);
        // Meanwhile the paint control is set up for hair texture 0 and any saved color is painted
        // with index 0, so the 512 brush is used.
        m_PaintColorControl.Init(m_RoleControl.HairRenderer, 0);
        var paintData = HairColorData.Instance.GetPaintData(gameGlobalData.curRoleInfos.hairColorIndex);
        if (paintData != null)
        {
            PaintColor(paintData, 0);
        }
    }

    private void InitLock(HairSalonCategoryButton[] buttons)
    {
        foreach (var button in buttons)
        {
            button.InitLock();
        }
    }

    /// <summary>
    /// Colors the whole hair with one white-brush stamp at the UV centre, 1024 wide for texture 21
    /// and 512 otherwise, then restores the previous brush. BrushSize becomes 4096 or 2048 and
    /// stays so until a category click sets it again.
    /// </summary>
    public void PaintColor(HairPaintingData pPaintData, int m_texIndex)
    {
        m_PaintColorControl.SetPaintData(pPaintData);
        tempBrush = m_PaintColorControl.PaintKit.CurrentBrush;
        if(m_texIndex == 21)
        {
            m_PaintColorControl.PaintKit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(1024, 1024), Color.gray);
            m_PaintColorControl.BrushSize = 4096;
        }
        else
        {
            m_PaintColorControl.PaintKit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(512, 512), Color.gray);
            m_PaintColorControl.BrushSize = 2048;
            
        }
        m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f, 0.5f));
        m_PaintColorControl.PaintKit.CurrentBrush = null;
        m_PaintColorControl.PaintKit.CurrentBrush = tempBrush; 
    }
    /// <summary>
    /// Categories already scored in this view.
    /// </summary>
    public List<HairsalonCategory> userItemList = new List<HairsalonCategory>(); 
    private bool isClickAutoColor;

    public void StarScore(HairsalonCategory key)
    {
        // A key already in userItemList returns here, so each category dispatches
        // generateStarSingal with 5 and 17 once.
        if (userItemList.Contains(key))
            return;
        userItemList.Add(key);
        HairSalonData.Instance.AddFinishedCategory(key);
        if (!hasSentSignal && HairSalonData.Instance.completeStepList.Count == 6)
        {
            hasSentSignal = true;
        }
        generateStarSingal.Dispatch(5,17);
    }

    public void RecordPaintColorIndex()
    {
        // Needs OnColorButtonClick to have set m_PaintData first; before that m_PaintData is null.
        gameGlobalData.curRoleInfos.hairColorIndex = m_PaintData.index;
        gameGlobalData.SaveRoleInfos();
    }

    private bool hasSentSignal;

    List<int> tempSemestersList;
    int curSemester;
    /// <summary>
    /// Semesters whose items get the new badge; CheckNewItems appends to it and nothing here clears
    /// it.
    /// </summary>
    List<int> needNewSemestersList = new List<int>();
    int defaultSemester = 1;
    int maxIndex = -1;
    /// <summary>
    /// Set once the all-items purchase is seen; then every IAP-locked item not yet used gets a
    /// badge.
    /// </summary>
    bool unLockedNeedNew;
    private void CheckNewItems()
    {
        // Once the all-items branch has recorded the current scene, later calls return here;
        // without that purchase the check runs on each call.
        if (recordStateModel.hasShowedNewAfterUnlockedList.Contains(gameGlobalData.CurSceneID.ToString()))
        {
            return;
        }
        maxIndex = -1;
        if (gameGlobalData.IsPurchased(TallenorStoreID.AllItems))
        {

            // With the all-items purchase, semester 18 counts as current.
            curSemester = 18;
            unLockedNeedNew = true;
            recordStateModel.hasShowedNewAfterUnlockedList.Add(gameGlobalData.CurSceneID.ToString());
        }
        else
        {
            curSemester = recordStateModel.CurSemester;
        }
        tempSemestersList = recordStateModel.HairsalonSemesterList;
        // Example: list [3, 5, 7, 9] and curSemester 7 give maxIndex 2, so 3, 5 and 7 join
        // needNewSemestersList and three entries leave the front, leaving [9]. If curSemester is
        // absent, nothing changes.
        if (tempSemestersList.Contains(curSemester))
        {
            maxIndex = tempSemestersList.FindIndex(t => t == curSemester);
        }
        Debug.LogError("maxindex:" + maxIndex);
        if (maxIndex != -1)
        {
            for (var x = 0; x <= maxIndex; x++)
            {
                needNewSemestersList.Add(tempSemestersList[x]);
            }
            for (var j = 0; j <= maxIndex; j++)
            {
                tempSemestersList.RemoveAt(0);
            }
            tempSemestersList = recordStateModel.HairsalonSemesterList;
        }
    }

    private void RefreshNew()
    {
        CheckNewItems();
        // Before any category is selected, as right after Show, only the badge state updates;
        // lists built later read it.
        if (m_SelectedCategoryButton == null)
        {
            return;
        }
        // Badges the buttons already in the grid by the same rules as LoadtemList, searching only
        // the selected category's button type.
        if (m_SelectedCategoryButton.category == HairsalonCategory.HairDress)
        {
            var itemRect = m_ItemScroll.GridGroup.transform.GetComponentsInChildren<HairSalonItemButton>();
            for (int i = 0; i < itemRect.Length; i++)
            {
                if (unLockedNeedNew && itemRect[i].selfPropertyLockType == TallenorLockType.IAP && !HairSalonData.Instance.newItemsUsedList.Contains(itemRect[i].selfName))
                {
                    itemRect[i].ShowNew();
                }
                if (needNewSemestersList.Contains(itemRect[i].selfSemester) && !HairSalonData.Instance.newItemsUsedList.Contains(itemRect[i].selfName))
                {
                    itemRect[i].ShowNew();
                }
            }
        }
        if (m_SelectedCategoryButton.category == HairsalonCategory.HairColor)
        {
            var itemRect = m_ItemScroll.GridGroup.transform.GetComponentsInChildren<HairSalonColorButton>();
            for (int i = 0; i < itemRect.Length; i++)
            {
                if (unLockedNeedNew && itemRect[i].selfPropertyLockType == TallenorLockType.IAP && !HairSalonData.Instance.newItemsUsedList.Contains(itemRect[i].selfName))
                {
                    itemRect[i].ShowNew();
                }
                if (needNewSemestersList.Contains(itemRect[i].selfSemester) && !HairSalonData.Instance.newItemsUsedList.Contains(itemRect[i].selfName))
                {
                    itemRect[i].ShowNew();
                }
            }
        }
        if (m_SelectedCategoryButton.category == HairsalonCategory.HairColorAuto)
        {
            var itemRect = m_ItemScroll.GridGroup.transform.GetComponentsInChildren<HairSalonColorAutoButton>();
            for (int i = 0; i < itemRect.Length; i++)
            {
                if (unLockedNeedNew && itemRect[i].selfPropertyLockType == TallenorLockType.IAP && !HairSalonData.Instance.newItemsUsedList.Contains(itemRect[i].selfName))
                {
                    itemRect[i].ShowNew();
                }
                if (needNewSemestersList.Contains(itemRect[i].selfSemester) && !HairSalonData.Instance.newItemsUsedList.Contains(itemRect[i].selfName))
                {
                    itemRect[i].ShowNew();
                }
            }
        }
    }
}
