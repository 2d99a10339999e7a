/*
 * Opening popup of the cover shoot. Its CSStartItem children animate in one by one. Tapping one
 * dispatches that item's PhotoIndex on CSStartSelectedSingal, and the popup closes after the
 * speech bubble and bottom bar animate out. Touch is off during both the entry and exit
 * animations.
 */
using UnityEngine;
using System.Collections;
using Game;
using ZenmeNia;
using System.Collections.Generic;


public class CoverShootStartPopup : TallenorGenericPopupBase
{
    [Inject]
    public CSStartSelectedSingal m_SelectedSingal { get; set; }

    private CSStartItem[] m_ButtonArray;
    [SerializeField]
    private GameObject m_Character;
    [SerializeField]
    private GameObject m_Talk;
    [SerializeField]
    private GameObject m_Bottom;

    protected override void Awake()
    {
        base.Awake();
        m_Talk.transform.localScale = Vector3.zero;
        // The bottom bar starts at x -100. showAppear moves it to 330 and MyDelayClose moves it to
        // 0.
        CCPosition.SetLocal_X(m_Bottom.transform, -100);
        m_ButtonArray = GetComponentsInChildren<CSStartItem>();
        foreach (CSStartItem _item in m_ButtonArray)
        {
            _item.InitPosition();
            _item.onPhotoClick = OnPhotoClick;
        }
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(showAppear());
    }

    IEnumerator showAppear()
    {
        m_MainController.TouchEnable = false;
        // Items appear in GetComponentsInChildren order, 0.2 s apart, each with a click sound.
        foreach (CSStartItem item in m_ButtonArray)
        {
            item.Show();
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_12);
            yield return new WaitForSeconds(0.2f);
        }
        CCAction.MoveLocalX(m_Bottom, 330, 0.5f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.8f);
        CCAction.ScaleTo(m_Talk, Vector3.one, 0.4f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.4f);
        m_MainController.TouchEnable = true;

    }

    private void OnPhotoClick(CSStartItem item)
    {
        // Dispatched before the closing animation, so listeners react at once rather than after
        // the popup closes.
        m_SelectedSingal.Dispatch(item.PhotoIndex);

        StartCoroutine(MyDelayClose());
    }

    /// <summary>
    /// Touch stays off for the 0.9 s exit and is turned back on only after ClosePopup.
    /// </summary>
    IEnumerator MyDelayClose()
    {
        m_MainController.TouchEnable = false;
        CCAction.ScaleTo(m_Talk, Vector3.zero, 0.4f, LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.4f);
        CCAction.MoveLocalX(m_Bottom, 0, 0.5f, LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.5f);
        ClosePopup();
        m_MainController.TouchEnable = true;
    }

    protected override void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
    {
        if (buttonID == TallenorUIButtonID.Common_Back)
        {
            ClosePopup();
            return;
        }
        base.OnButtonClickWithButtonId(buttonID);
    }

    /// <summary>
    /// Closes and leaves for the Map scene; true marks the back press as handled.
    /// </summary>
    protected override bool OnBackButtonPress()
    {
        ClosePopup();
        TallenorMainController.EnterScene(TallenorSceneID.Map);
        return true;
    }


    protected override void ShowPopup()
    {

    }

   



}
