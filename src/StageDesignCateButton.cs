/*
 * Implements a stage-category button that behaves as one option of a radio group. CreateCateButton
 * loads the prefab at the category's path, parents it and fills its sprites. A click on an
 * unselected button dispatches curStageCateClickSignal, and every registered button then selects
 * itself only if its stage type matches.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class StageDesignCateButton : TallenorUINormalButton
{
    [Inject]
    public GameGlobalData globalData { get; set; }
    [Inject]
    public StageDesignData stageData { get; set; }

    public Image iconImage;
    public Image iconSelectImage;
    public Image bgImage;
    public Image bgSelectImage;

    public static void CreateCateButton(StageCateData pCateData, Transform pParent)
    {
        GameObject pGo = Resources.Load<GameObject>(pCateData.uiPrefab);
        pGo = GameObject.Instantiate(pGo);
        pGo.transform.SetParent(pParent);
        // SetParent keeps world scale by default, which can distort the button under a scaled
        // parent; resetting to 1 makes it match its parent.
        pGo.transform.localScale = Vector3.one;
        StageDesignCateButton pCmp = pGo.GetComponent<StageDesignCateButton>();
        pCmp.InitInfo(pCateData);
    }

    #region 数据初始化
    private StageCateData selfData;
    private bool selectStatus;

    public void InitInfo(StageCateData pCateData)
    {
        this.selfData = pCateData;
        // Names the object "sceneId_danceType_stageType" from the current scene, dance type and
        // this category's stage type.
        this.name = string.Format("{0}_{1}_{2}", globalData.CurSceneID, stageData.curDanceType, selfData.curStageType);
        iconImage.sprite = Resources.Load<Sprite>(selfData.uiContentNormal);
        iconImage.SetNativeSize();
        iconSelectImage.sprite = Resources.Load<Sprite>(selfData.uiContentFocus);
        iconSelectImage.SetNativeSize();
        // A new button starts unselected until a click signal arrives.
        this.SetSelectStatus(false);
    }

    public StageCateData curCateData
    {
        get { return selfData; }
    }
    #endregion

    #region 信号监听
    protected override void OnRegister()
    {
        base.OnRegister();

        stageData.curStageCateClickSignal.AddListener(OnStageCateClickEvent);
    }

    protected override void OnUnRegister()
    {
        stageData.curStageCateClickSignal.RemoveListener(OnStageCateClickEvent);
        base.OnUnRegister();
    }
    #endregion

    #region 按钮点击事件
    protected override void OnClick()
    {
        base.OnClick();
        // Clicking the selected button does nothing, so the signal is not sent again.
        if(!this.isSelect)
            stageData.curStageCateClickSignal.Dispatch(this.selfData);
    }

    #endregion

    #region 选中状态
    public bool isSelect
    { get { return selectStatus; } }

    public void SetSelectStatus(bool pStatus)
    {
        selectStatus = pStatus;
        iconImage.gameObject.SetActive(!selectStatus);
        iconSelectImage.gameObject.SetActive(selectStatus);
        bgImage.gameObject.SetActive(!selectStatus);
        bgSelectImage.gameObject.SetActive(selectStatus);
    }
    #endregion

    private void OnStageCateClickEvent(StageCateData pClickCate)
    {
        // Every listening button runs this, so each button whose stage type equals the clicked one
        // is selected and all others are cleared.
        SetSelectStatus(pClickCate.curStageType == this.selfData.curStageType);
    }
}
