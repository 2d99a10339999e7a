/*
 * Runs the dance-screen HUD: per-skill progress fills, the pause and effect buttons, a sliding
 * effect panel, category and item lists of effects, the spawning of effect prefabs, and a two-step
 * hand tip. InitPlayDanceUI must run first: it sets the start positions, builds the fill list,
 * resets the recorded effect list, starts the frame timer and builds the scrolling effect list.
 * Category and item clicks arrive as signals from effectData and are handled in
 * OnEffectCateBtnClick and OnEffectItemBtnClick. Spawned effects are tracked in two dictionaries
 * until their finish event removes them, and each spawn or removal is appended to
 * globalData.CurPlayerEffectData with the timer value.
 */
using ZenmeNia;
using Game;
using Holoville.HOTween;
using TabTale;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// 游戏UI的显示，主要是后期道具特效级表情等UI的显示
public class PlayDanceUiControl : GameView
{
    [Inject]
    public GameGlobalData globalData { get; set; }
    [Inject]
    public DanceEffectData effectData { get; set; }
    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    public GameObject pauseBtn;

    public GameObject prgressUI;               //进度条
    [Header("特效UI面板")]
    public GameObject effectUiPanel;
    /// <summary>
    /// Holds one fill Image per selected skill, in child order under prgressUI; SetProgressUi
    /// indexes it directly.
    /// </summary>
    private List<Image> fillImageList;         //填充的图片数组

    public Image countDownImage;

    [Header("特效大分类")]
    public GridLayoutGroup cateGride;
    public GameObject effectButton;

    [Header("特效小分类")]
    public GridLayoutGroup itemsGride;

    public Transform effectUiGride;
    public Transform itemParent;
    public RectTransform[] itemUiBgTrans;
    public GameObject itemUiParent;

    private DanceType curDanceType;

    /// <summary>
    /// Subscribes the category and item click handlers; RemoveListeners unsubscribes them in
    /// reverse order.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        effectData.curEffectCateClickSignal.AddListener(OnEffectCateBtnClick);
        effectData.curEffectItemClickSignal.AddListener(OnEffectItemBtnClick);
    }

    protected override void RemoveListeners()
    {
        effectData.curEffectCateClickSignal.RemoveListener(OnEffectCateBtnClick);
        effectData.curEffectItemClickSignal.RemoveListener(OnEffectItemBtnClick);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
    }
    public Transform effectRoot;    //所有的effect都是它的子物体

    public GameObject handTip;
    /// <summary>
    /// Tutorial step: 0 shows the category tip, 1 shows the item tip, and 2 or more shows none. It
    /// only ever increases.
    /// </summary>
    private int curTipIndex;

    //初始化UI状态
    public void InitPlayDanceUI(DanceType pType)
    {
        curDanceType = pType;
        effectData.curDanceType = pType;
        handTip.SetActive(false);

        this.gameObject.SetActive(true);
        //第一步UI暂时隐藏不显示
        pauseBtn.SetActive(globalData.FirstTimeFlowFinished);
        // These are the hidden start positions. ShowProgress tweens them to their visible places,
        // and HideProgress tweens them back out.
        Vector3 pos = pauseBtn.transform.localPosition;
        pos.x = -61;
        pauseBtn.transform.localPosition = pos;

        pos = prgressUI.transform.localPosition;
        pos.y = 84;
        prgressUI.transform.localPosition = pos;

        itemUiParent.transform.localPosition = Vector3.right * 200;
        effectUiPanel.transform.localPosition = Vector3.right * 280;

        //特效button也位置调整
        effectButton.transform.SetLocal_X(165);
        effectUiGride.transform.SetLocal_Y(-115);

        fillImageList = new List<Image>();
        // Expects prgressUI to have at least SelectSkills.Count children. Each icon's first child
        // is hidden and its fill is reset to 0.
        for (int i = 0; i < globalData.SelectSkills.Count; i++)
        {
            Transform pIcon = prgressUI.transform.GetChild(i);
            pIcon.GetChild(0).gameObject.SetActive(false);
            Image pFillImage = pIcon.GetComponent<Image>();
            pFillImage.fillAmount = 0f;
            fillImageList.Add(pFillImage);
        }
        //录视频的时候保存的特效数据
        globalData.CurPlayerEffectData = new List<GameSceneEffectData>();
        //特效初始化
        StartCoroutine(StartTimeRecord());
        // Builds the scrolling effect list and schedules the panel's first auto-hide.
        InitEffectitems();
    }

    //设置进度条
    public void SetProgressUi(int pIndex, float pPercent)
    {
        // pIndex must be in the range 0 to SelectSkills.Count - 1; Image clamps fillAmount to
        // 0..1.
        fillImageList[pIndex].fillAmount = pPercent;
    }

    //显示进度条
    public void ShowProgress()
    {
        LeanTween.moveLocalY(prgressUI, -42, 0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveLocalX(pauseBtn, 64, 0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveLocalX(effectButton, -49, 0.5f).setEase(LeanTweenType.easeOutBack);
        // ShowEffectPanel toggles, so if the panel is already open this call hides it.
        ShowEffectPanel();
    }
    //隐藏进度条
    public void HideProgress()
    {
        LeanTween.moveLocalY(prgressUI, 84, 0.5f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocalX(pauseBtn, -164, 0.5f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocalX(effectButton, 165f, 0.5f).setEase(LeanTweenType.easeInBack);
        HideEffectPanel();

        // Only the LightShadow effect is torn down on hide. Removing its key lets the next click
        // on that type spawn a fresh instance.
        if (effectInstanceDicByType != null && effectInstanceDicByType.ContainsKey(EffectType.LightShadow))
        {
            GameObject pEffectGo = effectInstanceDicByType[EffectType.LightShadow];
            GameObject.Destroy(pEffectGo);
            effectInstanceDicByType.Remove(EffectType.LightShadow);
        }
    }

    //显示倒计时
    public IEnumerator ShowCountDown()
    {
        if (countDownImage == null)
            yield break;
    }

    #region 特效UI相关
    /// <summary>
    /// Non-unique items allow one live instance per item id. uniqueSelect items, in the dictionary
    /// below, allow one per effect type.
    /// </summary>
    private Dictionary<string, GameObject> effectInstanceDicById = new Dictionary<string, GameObject>();
    private Dictionary<EffectType, GameObject> effectInstanceDicByType = new Dictionary<EffectType, GameObject>();

    /// <summary>
    /// Item list lifetime in seconds; timeCount is the deadline and is pushed back on every item
    /// click.
    /// </summary>
    private float autoDestroyTime = 5;//效果按钮和效果面板自动销毁
    private float timeCount;
    private Coroutine destroyItemsCoro = null;
    /// <summary>
    /// Seconds since the timer coroutine started, rounded to 2 decimals; used as the timestamp of
    /// each recorded effect event.
    /// </summary>
    private float timeRecord = 0;

    [SerializeField]
    private TallenorScrollControl m_EffectScroll;
    /// <summary>
    /// LeanTween id of the pending delayed panel hide; -1 before the first one is scheduled.
    /// </summary>
    private int hideEffectPanelId = -1;

    /// <summary>
    /// Rebuilds the category buttons sorted by orderIndex. The category tip points at child 0 of
    /// this grid.
    /// </summary>
    private void InitCateUis()
    {
        cateGride.transform.RemoveAllChildren();

        List<EffectCateData> pDataList = effectData.GetEffectDataList(curDanceType);
        pDataList = pDataList.OrderBy(s => s.orderIndex).ToList();
        for (int i = 0; i < pDataList.Count; i++)
        {
            DanceEffectCateButton.CreateCateButton(pDataList[i], cateGride.transform);
        }
    }

    //分类按钮点击
    private void OnEffectCateBtnClick(EffectCateData pCateData)
    {
        // The first category click ends tutorial step 0.
        HideCateTip();
        StartCoroutine(InitUiItems(pCateData));
    }

    //初始化点击大分类额时候，小分类的item
    private IEnumerator InitUiItems(EffectCateData pCateData)
    {
        handTip.SetActive(false);
        // Blocks clicks on both grids while the list is swapped, so overlapping rebuilds cannot
        // start; both are re-enabled at the end.
        cateGride.GetComponent<CanvasGroup>().blocksRaycasts = false;
        itemsGride.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Stops the pending auto-close so it cannot dispatch a null category in the middle of this
        // rebuild.
        if (destroyItemsCoro != null)
        {
            StopCoroutine(destroyItemsCoro);
        }
        yield return new WaitForEndOfFrame();
        if (itemsGride.transform.childCount > 0)
        {
            // An open list first slides out to x = 100 over 0.2 s; the 0.3 s wait lets the tween
            // finish before the children are deleted.
            LeanTween.moveLocalX(itemUiParent, 100, 0.2f);
            yield return new WaitForSeconds(0.3f);
            itemsGride.transform.RemoveAllChildren();
            yield return new WaitForEndOfFrame();
        }

        // A null category, as sent by AutoDestroyItems, only closes the list and re-enables
        // clicks.
        if (pCateData != null && pCateData.itemDataList.Count > 0)
        {
            for (int i = 0; i < pCateData.itemDataList.Count; i++)
            {
                DanceEffectItemButton.CreateItemButton(pCateData.itemDataList[i], itemsGride.transform, i);
            }

            // Waits a frame so the new buttons are counted as children before the height is
            // computed.
            yield return new WaitForEndOfFrame();
            int pChildCount = itemsGride.transform.childCount;

            // With cellSize.y 100, spacing.y 10 and 3 buttons, this gives 300 + 20 + 50 = 370, and
            // each background becomes 185 high.
            float pHeight = itemsGride.cellSize.y * pChildCount + itemsGride.spacing.y * (pChildCount - 1) + 50;
            itemsGride.GetComponent<RectTransform>().SetHeight(pHeight);
            for (int i = 0; i < itemUiBgTrans.Length; i++)
            {
                itemUiBgTrans[i].SetHeight(pHeight * 0.5f);
            }

            LeanTween.moveLocalX(itemUiParent, -190, 0.2f);

            // Starts a fresh 5 second auto-close for the list just shown.
            destroyItemsCoro = StartCoroutine(AutoDestroyItems());
            yield return new WaitForSeconds(0.3f);
        }
        cateGride.GetComponent<CanvasGroup>().blocksRaycasts = true;
        itemsGride.GetComponent<CanvasGroup>().blocksRaycasts = true;

        ShowItemTip();
    }

    //自动销毁itmes
    private IEnumerator AutoDestroyItems()
    {
        // Polls once per second, so the list closes 5 to 6 seconds after the last item click.
        // Dispatching null goes back through OnEffectCateBtnClick into InitUiItems, which slides
        // the list out.
        timeCount = Time.time + autoDestroyTime;
        while (timeCount > Time.time)
        {
            yield return new WaitForSeconds(1f);
        }
        effectData.curEffectCateClickSignal.Dispatch(null);
    }

    //点击一个小分类按钮
    private void OnEffectItemBtnClick(EffectItemData pItemData)
    {
        // Any item click restarts the panel's hide countdown and extends the item list's lifetime,
        // even for an item without a prefab.
        DelayHideEffectPanel();

        timeCount = Time.time + autoDestroyTime;
        if (string.IsNullOrEmpty(pItemData.instancePrefab))
        {
            return;
        }
        //隐藏到第三步
        HideItemTip();
        //唯一性类型
        if (pItemData.uniqueSelect)
        {
            // Unique types keep at most one live instance per curEffectType. Instances are matched
            // by GameObject name, which CreateEffectPrefab sets to the prefab path.
            if (effectInstanceDicByType.ContainsKey(pItemData.curEffectType))
            {
                // With showUiSelect, clicking the live prefab again removes it and clears its
                // selection. A different prefab of the same type replaces the old one.
                if (pItemData.showUiSelect)
                {
                    GameObject pPrefabOld = effectInstanceDicByType[pItemData.curEffectType];

                    effectInstanceDicByType.Remove(pItemData.curEffectType);
                    SaveEffectForRecordVideo(pPrefabOld.name, false);
                    //是同一个prfab
                    if (pPrefabOld.name == pItemData.instancePrefab)
                    {
                        //关闭UI的选中显示
                        effectData.curEffectItemSelectSignal.Dispatch(pItemData, false);
                        GameObject.Destroy(pPrefabOld);
                        return;
                    }
                    else
                    {
                        GameObject.Destroy(pPrefabOld);
                    }
                }
                else //不需要效果面板里面的钥匙按钮显示，而且没有钥匙按钮
                {
                    // Without showUiSelect, a repeat click leaves the effect running, and only a
                    // different prefab replaces it.
                    GameObject pPrefab = effectInstanceDicByType[pItemData.curEffectType];
                    //是同一个prfab
                    if (pPrefab.name == pItemData.instancePrefab)
                    {
                        //什么都不需要改变
                        return;
                    }
                    else
                    {
                        GameObject.Destroy(pPrefab);
                        effectInstanceDicByType.Remove(pItemData.curEffectType);

                        SaveEffectForRecordVideo(pPrefab.name, false);
                    }
                }

                //重新创建一个特效
                DanceEffectPrefabBase pTempPrefabBase = CreateEffectPrefab(pItemData);
                // This point is reached only after the old instance is removed from the
                // dictionary, so Add cannot hit a duplicate key.
                effectInstanceDicByType.Add(pItemData.curEffectType, pTempPrefabBase.gameObject);

            }
            else
            {

                //重新创建一个特效
                DanceEffectPrefabBase pTempPrefabBase = CreateEffectPrefab(pItemData);
                effectInstanceDicByType.Add(pItemData.curEffectType, pTempPrefabBase.gameObject);
            }

        }
        //非唯一性类型
        else
        {
            // A non-unique item that is still live is ignored until its finish event removes the
            // entry.
            if (effectInstanceDicById.ContainsKey(pItemData.itemId))
            {
                return;
            }
            DanceEffectPrefabBase pTempPrefabBase = CreateEffectPrefab(pItemData);
            effectInstanceDicById.Add(pItemData.itemId, pTempPrefabBase.gameObject);
        }
    }

    //创建一个特效
    private DanceEffectPrefabBase CreateEffectPrefab(EffectItemData pItemData)
    {
        //录视频的时候保存的特效数据
        SaveEffectForRecordVideo(pItemData.instancePrefab, true);

        // The selected state is signalled before the prefab is instantiated.
        effectData.curEffectItemSelectSignal.Dispatch(pItemData, true);
        DanceEffectPrefabBase pTempPrefabBase = TallenorLoad.Instantiate<DanceEffectPrefabBase>(pItemData.instancePrefab,
            effectRoot, TallenorLoad.TransStayOption.Non);
        // The name is set to the prefab path; OnEffectItemBtnClick compares against it and records
        // it.
        pTempPrefabBase.name = pItemData.instancePrefab;

        pTempPrefabBase.InitEffectData(pItemData);
        pTempPrefabBase.Flower = roleControl.CurRole.transform;
        // The finish event is the only path that removes the dictionary entry for an effect that
        // ends on its own.
        pTempPrefabBase.effectFinishedEvent += OnEffectOverEvent;

        if (pItemData.uniqueSelect)
        {
            // Only unique effects are registered in effectData by type; OnEffectOverEvent calls
            // RemoveEffectData for both kinds.
            effectData.AddEffectData(pItemData.curEffectType, pItemData.itemId);
        }

        return pTempPrefabBase;
    }

    //一个特效timeline播放完成了
    private void OnEffectOverEvent(EffectItemData pItemData)
    {
        if (pItemData == null)
        {
            return;
        }
        //录视频的时候保存的特效数据
        SaveEffectForRecordVideo(pItemData.instancePrefab, false);

        // Removes the entry under the same key it was stored with: type for unique items, id for
        // the others.
        if (pItemData.uniqueSelect)
        {
            effectInstanceDicByType.Remove(pItemData.curEffectType);
        }
        else
        {
            effectInstanceDicById.Remove(pItemData.itemId);
        }

        effectData.RemoveEffectData(pItemData.curEffectType);
        effectData.curEffectItemSelectSignal.Dispatch(pItemData, false);
    }

    private IEnumerator StartTimeRecord()
    {
        // Runs until Unity stops it on disable. For example, 1.23 plus a 0.016 delta gives 1.246,
        // which rounds to 1.25.
        timeRecord = 0f;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            timeRecord += Time.deltaTime * 1f;
            timeRecord = (float)System.Math.Round(timeRecord, 2);
        }
    }

    //保存特效数据
    private void SaveEffectForRecordVideo(string pPrefabName, bool pAddOrRemove)
    {
        // Appends in event order; true marks an effect added, false one removed.
        GameSceneEffectData pNewEffectData = new GameSceneEffectData(timeRecord, pPrefabName, pAddOrRemove);
        globalData.CurPlayerEffectData.Add(pNewEffectData);
    }

    //特效，表情以及手势
    private void InitEffectitems()
    {
        // The scroll rect is disabled while its content is rebuilt and sized.
        m_EffectScroll.ScrollRect.enabled = false;
        m_EffectScroll.Clear();
        List<EffectCateData> pDataList = effectData.GetEffectDataList(curDanceType);
        pDataList = pDataList.OrderBy(s => s.orderIndex).ToList();
        for (int i = 0; i < pDataList.Count; i++)
        {
            // The index restarts at 0 for each category, so it is the item's position within its
            // own category.
            int pIndex = 0;
            pDataList[i].itemDataList.ForEach(f =>
            {
                var item = DanceEffectItemButton.CreateItemButton(f, itemParent, pIndex);
                // Dragging the list counts as interaction and restarts the auto-hide countdown.
                item.onDrag = DelayHideEffectPanel;
                pIndex++;
            });
        }

        m_EffectScroll.InitSize();
        m_EffectScroll.SetGridEnable(true);
        m_EffectScroll.ScrollRect.enabled = true;
        DelayHideEffectPanel();
    }

    private bool effectPanelEnable;
    private bool firstShow = true;
    public void ShowEffectPanel()
    {
        // A second call while the panel is open hides it, making this a toggle.
        if (effectPanelEnable)
        {
            HideEffectPanel();
            return;
        }
        effectPanelEnable = true;
        // Cancels any slide still running on the grid so the two opposite moves do not fight.
        LeanTween.cancel(effectUiGride.gameObject);

        // On the first show only, the list starts at its right end and, once the panel has slid
        // in, scrolls from 1 to 0 over 0.5 s.
        if (firstShow)
        {
            m_EffectScroll.ScrollRect.horizontalNormalizedPosition = 1f;
        }

        LeanTween.moveLocalY(effectUiGride.gameObject, 60f, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            if (firstShow)
            {
                m_EffectScroll.ScrollRect.horizontalNormalizedPosition = 1f;
                LeanTween.value(this.gameObject, 1f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((f) =>
                {
                    m_EffectScroll.ScrollRect.horizontalNormalizedPosition = f;
                });
                firstShow = false;
            }
        });
        DelayHideEffectPanel();
    }

    private void HideEffectPanel()
    {
        LeanTween.cancel(effectUiGride.gameObject);
        // Also drops the pending delayed hide so it cannot fire after a manual hide.
        LeanTween.cancel(hideEffectPanelId);
        effectPanelEnable = false;
        LeanTween.moveLocalY(effectUiGride.gameObject, -115, 0.5f).setEase(LeanTweenType.easeInBack);
    }

    private void DelayHideEffectPanel()
    {
        LeanTween.cancel(hideEffectPanelId);
        // Every call restarts the 4 second countdown, so the panel hides 4 seconds after the last
        // interaction; effectPanelEnable is cleared when it fires.
        hideEffectPanelId = LeanTween.delayedCall(4f, (f) =>
        {
            effectPanelEnable = false;
            LeanTween.moveLocalY(effectUiGride.gameObject, -115, 0.5f).setEase(LeanTweenType.easeInBack);
        }).uniqueId;
    }

    private void ShowCateTip()
    {
        if (curTipIndex == 0 && cateGride.transform.childCount > 0)
        {
            // The hand is placed on the first category button, then moved 10 units down in its own
            // local space, so its rotation and scale affect the offset.
            Vector3 pos = cateGride.transform.GetChild(0).position; //这里逆矩阵会坐标变换

            handTip.transform.position = pos;
            handTip.transform.position = handTip.transform.TransformPoint(Vector3.down * 10);    //这里逆矩阵会坐标变换

            handTip.SetActive(true);
        }
    }

    private void HideCateTip()
    {
        // Advances only from step 0 to step 1; later calls do nothing.
        if (curTipIndex == 0)
        {
            //更新Tip
            curTipIndex += 1;
            handTip.SetActive(false);
        }
    }

    private void ShowItemTip()
    {
        // Same placement as the category tip, on the first item button, shown only at step 1.
        if (curTipIndex == 1 && itemsGride.transform.childCount > 0)
        {
            Vector3 pos = itemsGride.transform.GetChild(0).position; //这里逆矩阵会坐标变换

            handTip.transform.position = pos;
            handTip.transform.position = handTip.transform.TransformPoint(Vector3.down * 10);    //这里逆矩阵会坐标变换

            handTip.SetActive(true);
        }
    }

    private void HideItemTip()
    {
        // Advances only from step 1 to step 2, which ends the tips.
        if (curTipIndex == 1)
        {
            curTipIndex += 1;
            handTip.SetActive(false);
        }
    }

    #endregion
}
