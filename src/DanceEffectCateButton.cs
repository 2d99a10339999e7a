/*
 * Builds and runs one category tab for dance effects, which has a normal look and a selected look.
 * CreateCateButton loads the prefab named by the category data, instantiates it under a parent and
 * calls InitInfo, which names the object and loads both icon sprites. Clicking an unselected tab
 * dispatches its category on the shared click signal. Every registered tab hears that signal and
 * marks itself selected only when the effect type matches, so one click updates the whole group.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class DanceEffectCateButton : TallenorUINormalButton
{
    public Image iconImage;
    public Image iconSelectImage;
    public Image bgImage;
    public Image bgSelectImage;
    private EffectCateData selfData; 
    
    
    private bool selectStatus;

    public static void CreateCateButton(EffectCateData pCateData, Transform pParent)
    {
        GameObject tmpPrefab = Resources.Load<GameObject>(pCateData.uiPrefab);
        tmpPrefab = Instantiate(tmpPrefab);//防止Resources.Load每次会修改prefab导致滚动refre页面危险
        // SetParent keeps the world transform by default, so the local scale is reset to one
        // afterwards.
        tmpPrefab.transform.SetParent(pParent);
        tmpPrefab.transform.localScale = Vector3.one;
        DanceEffectCateButton tmpButton = tmpPrefab.GetComponent<DanceEffectCateButton>();
        tmpButton.InitInfo(pCateData);
    }
	
	

    [Inject] public GameGlobalData globalData { set; get; }

    [Inject] public DanceEffectData effectData { set; get; }

    public void InitInfo(EffectCateData pCateData)
    {
        selfData = pCateData;
        // The object name joins the scene id, dance type and effect type with underscores.
        name = string.Format("{0}_{1}_{2}", globalData.CurSceneID, effectData.curDanceType, selfData.curEffectType);
        iconImage.sprite = Resources.Load<Sprite>(selfData.uiContentNormal);
        iconImage.SetNativeSize();
        iconSelectImage.sprite = Resources.Load<Sprite>(selfData.uiContentFocus);
        iconSelectImage.SetNativeSize();
        // A new tab starts unselected until a click signal selects it.
        SetSelectStatus(false);
    }

    public EffectCateData curCateData
    {
        get { return selfData; }
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        effectData.curEffectCateClickSignal.AddListener(OnStageCateClickEvent);
    }
    

    protected override void OnUnRegister()
    {
        effectData.curEffectCateClickSignal.RemoveListener(OnStageCateClickEvent);
        base.OnUnRegister();
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Clicking a tab that is already selected sends nothing.
        if (!isSelect)
        {
            effectData.curEffectCateClickSignal.Dispatch(selfData);
        }
    }


    
    public bool isSelect
    {
        get { return selectStatus; }
    }

    public void SetSelectStatus(bool pStatus)
    {
        selectStatus = pStatus;

        // Each normal image is shown exactly when its selected counterpart is hidden.
        iconImage.gameObject.SetActive(!selectStatus);
        iconSelectImage.gameObject.SetActive(selectStatus);
        bgImage.gameObject.SetActive(!selectStatus);
        bgSelectImage.gameObject.SetActive(selectStatus);
    }

    void OnStageCateClickEvent(EffectCateData pClickCate)
    {
        // A null category deselects every tab.
        SetSelectStatus(pClickCate != null && pClickCate.curEffectType == selfData.curEffectType);
    }
}
