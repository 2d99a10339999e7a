/*
 * Runs story dialog popups as coroutines: each item prefab is loaded from Resources, parented
 * under m_ItemParent and destroyed when its sequence ends. A shared mMaskClose signal forwards
 * mask taps and the storyDialog button to the OnMaskClick of the items being shown, and each
 * sequence clears all listeners when it ends. The optional mask is shown while a sequence runs and
 * hidden afterwards. The close-all signal removes every item at once, and the first registered
 * instance is reachable through Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using TabTale;
using ZenmeNia;

public class TallenorStoryDialogManager : GameView
{
    private static TallenorStoryDialogManager instance = null;
    public static TallenorStoryDialogManager Instance
    {
        get { return instance; }
    }

    [SerializeField]
    private Transform m_ItemParent;

    [SerializeField]
    private GameObject m_Mask;

    private Signal mMaskClose = new Signal();

    [Inject]
    public SoundManager soundManager { get; set; }

    [Inject]
    public TallenorUIButtonClickSignal mButtonClickSignal { get; set; }

    public bool isUseMask { get { return m_Mask.activeSelf; } }

    protected override void OnRegister()
    {
        base.OnRegister();

        // A later registration destroys only this component, after base.OnRegister has already run
        // for it; the first instance stays.
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        m_Mask.SetActive(false);

        instance = this;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        TallenorSignals.TallenorCloseAllStoryDialog.AddListener(CleanAllDialog);
        mButtonClickSignal.AddListener(OnButtonClick);
    }

    protected override void RemoveListeners()
    {
        TallenorSignals.TallenorCloseAllStoryDialog.RemoveListener(CleanAllDialog);
        mButtonClickSignal.RemoveListener(OnButtonClick);
        base.RemoveListeners();
    }

    public IEnumerator ShowDialog(TallenorStoryDialogDataModel pData, System.Action pButtonClose = null)
    {

        if (pData.hasMask)
        {
            m_Mask.SetActive(true);
        }

        var tPerfab = Resources.Load<TallenorStoryDialogItemControl>(pData.ItemPerfabPath);
        var tItemControl = Instantiate<TallenorStoryDialogItemControl>(tPerfab);

        tItemControl.transform.SetParent(m_ItemParent);

        // Mask taps reach this item only while Show runs. RemoveAllListeners afterwards also drops
        // listeners added by any other dialog running at the same time.
        mMaskClose.AddListener(tItemControl.OnMaskClick);
        yield return StartCoroutine(tItemControl.Show(pData, pButtonClose));
        mMaskClose.RemoveAllListeners();

        Destroy(tItemControl.gameObject);
        tItemControl = null;

        // The mask is hidden at the end even when this dialog did not show it.
        m_Mask.SetActive(false);
    }

    public IEnumerator ShowChatDialog(TallenorStoryDialogDataModel pData1, TallenorStoryDialogDataModel pData2)
    {

        if (pData1.hasMask || pData2.hasMask)
        {
            m_Mask.SetActive(true);
        }

        var tPerfab1 = Resources.Load<TallenorStoryDialogItemControl>(pData1.ItemPerfabPath);
        var tItemControlFirst = Instantiate<TallenorStoryDialogItemControl>(tPerfab1);

        tItemControlFirst.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlFirst.OnMaskClick);

        var tPerfab2 = Resources.Load<TallenorStoryDialogItemControl>(pData2.ItemPerfabPath);
        var tItemControlSecond = Instantiate<TallenorStoryDialogItemControl>(tPerfab2);

        tItemControlSecond.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlSecond.OnMaskClick);

        // The first Init is started without waiting, so both items initialise together and the
        // wait covers only the second.
        StartCoroutine(tItemControlFirst.Init(pData1));
        yield return StartCoroutine(tItemControlSecond.Init(pData2));

        // The items take turns by line index up to the longer text list. With lengths 3 and 1, i
        // runs from 0 to 2 and each item still gets ControlShow for every i.
        var tMax = Mathf.Max(pData1.contentTexts.Length, pData2.contentTexts.Length);

        for (int i = 0; i < tMax; i++)
        {
            yield return StartCoroutine(tItemControlFirst.ControlShow(pData1, i));
            yield return StartCoroutine(tItemControlSecond.ControlShow(pData2, i));
        }
        // Both out animations run at once, but only the second is waited on before both objects
        // are destroyed.
        StartCoroutine(tItemControlFirst.OutAnimation(pData1));
        yield return StartCoroutine(tItemControlSecond.OutAnimation(pData2));

        mMaskClose.RemoveAllListeners();

        Destroy(tItemControlFirst.gameObject);
        tItemControlFirst = null;

        Destroy(tItemControlSecond.gameObject);
        tItemControlSecond = null;

        m_Mask.SetActive(false);
    }


    public IEnumerator ShowChatDialog(TallenorStoryDialogDataModel pData1, TallenorStoryDialogDataModel pData2, System.Action<int, TallenorStoryDialogDataModel, TallenorStoryDialogItemControl> pAction)
    {

        if (pData1.hasMask || pData2.hasMask)
        {
            m_Mask.SetActive(true);
        }

        var tPerfab1 = Resources.Load<TallenorStoryDialogItemControl>(pData1.ItemPerfabPath);
        var tItemControlFirst = Instantiate<TallenorStoryDialogItemControl>(tPerfab1);

        tItemControlFirst.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlFirst.OnMaskClick);

        var tPerfab2 = Resources.Load<TallenorStoryDialogItemControl>(pData2.ItemPerfabPath);
        var tItemControlSecond = Instantiate<TallenorStoryDialogItemControl>(tPerfab2);

        tItemControlSecond.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlSecond.OnMaskClick);

        // Unlike the other overload, this one fully initialises the first item before any line
        // shows. The second item starts its Init only after the first line, and that Init is not
        // waited on.
        yield return StartCoroutine(tItemControlFirst.Init(pData1));

        var tMax = Mathf.Max(pData1.contentTexts.Length, pData2.contentTexts.Length);

        for (int i = 0; i < tMax; i++)
        {
            // pAction runs before each ControlShow and receives the index, data and control of the
            // item about to show. If both text lists are empty, the loop never runs and the second
            // Init never starts.
            pAction(i, pData1, tItemControlFirst);
            yield return StartCoroutine(tItemControlFirst.ControlShow(pData1, i));
            if (i == 0)
            {
                StartCoroutine(tItemControlSecond.Init(pData2));
            }
            pAction(i, pData2, tItemControlSecond);
            yield return StartCoroutine(tItemControlSecond.ControlShow(pData2, i));
        }

        StartCoroutine(tItemControlFirst.OutAnimation(pData1));
        yield return StartCoroutine(tItemControlSecond.OutAnimation(pData2));

        mMaskClose.RemoveAllListeners();

        Destroy(tItemControlFirst.gameObject);
        tItemControlFirst = null;

        Destroy(tItemControlSecond.gameObject);
        tItemControlSecond = null;

        m_Mask.SetActive(false);
    }

    public void OnMaskClose()
    {
        mMaskClose.Dispatch();
    }

    private void CleanAllDialog()
    {
        m_Mask.SetActive(false);
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop indexes the children.
        for (int i = 0; i < m_ItemParent.childCount; i++)
        {
            Destroy(m_ItemParent.GetChild(i).gameObject);
        }

        mMaskClose.RemoveAllListeners();
    }

    private void OnButtonClick(TallenorUINormalButton pBtn)
    {
        // Any button that reports the storyDialog key acts like a mask tap.
        if (pBtn.ButtonKey == "storyDialog")
        {
            OnMaskClose();
        }
    }
}
