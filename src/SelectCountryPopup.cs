/*
 * Lets the player pick a country. Start fills the header with role name and fan count, binds each
 * SelectCountryItemButton to a country by its position, preselects the recorded country and, after
 * one frame, scrolls the grid toward it. Clicks only move a pending choice held in tempCountry and
 * tempCountryIcon. Confirming writes that choice to GameRecordStateModel, and after the first
 * choice also swaps names in the saved score list; the close tween then reloads video and score
 * data before the popup closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class SelectCountryPopup : TallenorGenericPopupBase
{
    private string key = "selectCountryPopup";

    [SerializeField]
    private RectTransform content;
    
    [SerializeField]
    private ScrollRect m_ScrollRect;
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Text m_FansText;
    [SerializeField]
    private Image m_HeadIcon;
    [SerializeField]
    private Transform m_EndPos;

    private SelectCountryItemButton lastButton;
    
    private GridLayoutGroup m_GridLayout;
    
    private string tempCountry;
    private string tempCountryIcon;
    private int selfCountryIndex;

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public GameCountryScoreStateModel countryScoreStateModel { get; set; }
    
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    protected override void ShowPopup()
    {
        base.ShowPopup();
    }

    protected override void Start()
    {
        m_GridLayout = content.GetComponent<GridLayoutGroup>();
        base.Start();
        m_NameText.text = gameGlobalData.curRoleInfos.name;
        m_FansText.text = recordStateModel.CharacterFans.ToString();
        // On the first choice the head shows the role's own sprite; otherwise the avatar comes
        // from the map scene manager, and when none exists Start returns before the buttons and
        // scroll animation are set up.
        if (recordStateModel.FirstChooseCountry)
        {
            TallenorSprite.SetSprite(m_HeadIcon,gameGlobalData.curRoleInfos.roleID.ToString());
            m_HeadIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(88f,88f);
        }
        else
        {
            GameMapSceneManager sceneManager = FindObjectOfType<GameMapSceneManager>();
            if (sceneManager == null)
            {
                return;
            }
            sceneManager.SetAvatarImage(m_HeadIcon);
        }
        InitButtons();
        StartCoroutine(ScrollAnim());
    }

    private void InitButtons()
    {
        if (recordStateModel.FirstChooseCountry)
        {
           // Seeds the recorded icon from GameCountryTool so the loop below can preselect the
           // matching button on a first visit.
           recordStateModel.CountryIconName = "Flags/"+GameCountryTool.Instance.GetCountrySimpleName();
        }
        SelectCountryItemButton[] buttons = GetComponentsInChildren<SelectCountryItemButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Button i takes country data entry i, so the child order of the buttons has to follow
            // the order used by CountryJsonData.
            string countryName = CountryJsonData.Instance.GetCountryName(i);
            string countryIconName = CountryJsonData.Instance.GetCountryIcon(i);
            buttons[i].Init(countryName,countryIconName);
            buttons[i].onButtonClick = OnButtonClick;

            if (countryIconName == recordStateModel.CountryIconName)
            {
                buttons[i].SetSelect(true);
                lastButton = buttons[i];
                tempCountry = countryName;
                tempCountryIcon = countryIconName;
                selfCountryIndex = i + 1;
            }
            else
            {
                buttons[i].SetSelect(false);
            }
        }

        // When no button matched, the first button is selected and USA is taken as the pending
        // country, which needs at least one button to exist.
        if (string.IsNullOrEmpty(tempCountry))
        {
            tempCountry = "USA";
            tempCountryIcon = "Flags/us";
            buttons[0].SetSelect(true);
            lastButton = buttons[0];
            selfCountryIndex = 1;
        }
    }

    private void OnButtonClick(SelectCountryItemButton button)
    {
        // Clicking the selected button again does nothing; otherwise the selection moves and the
        // old button is cleared.
        if (button == lastButton)
        {
            return;
        }
        tempCountry = button.CountryName;
        tempCountryIcon = button.CountryIconName;
        button.SetSelect(true);
        lastButton.SetSelect(false);
        lastButton = button;
    }

    protected override void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
    {
        base.OnButtonClickWithButtonId(buttonID);
        if (buttonID == TallenorUIButtonID.Popup_Close)
        {
            CloseBtnClick();
        }
    }

    protected override void CloseBtnClick()
    {
        // Only on the first choice does closing commit the pending country, so the close button
        // also confirms that first pick.
        if (recordStateModel.FirstChooseCountry)
        {
            recordStateModel.CountryName = tempCountry;
            recordStateModel.CountryIconName = tempCountryIcon;
            recordStateModel.FirstChooseCountry = false;
        }

        LeanTween.move(m_ScaleParent, m_EndPos.position,mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true);
        // Data reloads and ClosePopup run only when the scale tween finishes; both tweens ignore
        // time scale, so they play even when Time.timeScale is 0.
        LeanTween.scale(m_ScaleParent, Vector3.zero,mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(()=>{
            gameGlobalData.InitVideoData();
            CountryScoreData.Instance.Init();
            ClosePopup();
        });
    }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        base.OnButtonClickWithButtonName(buttonName);
        if (buttonName == "SelectOk")
        {
            // After the first choice, the score entry carrying the newly chosen short name takes
            // the player's previous name and icon, so the two countries trade places in the list.
            // The previous values are read from the record model, which is why it is updated only
            // after this block. Assigning the list back goes through the setter, which saves.
            if (recordStateModel.FirstChooseCountry == false)
            {
                List<CountryData> list = new List<CountryData>();
                list = countryScoreStateModel.CountryDataList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].countrySimpleName == tempCountryIcon)
                    {
                        //交换国家信息
                        list[i].countryName = recordStateModel.CountryName;
                        list[i].countrySimpleName = recordStateModel.CountryIconName;
                        break;
                    }
                }
                countryScoreStateModel.CountryDataList = list;
            }

            recordStateModel.CountryName = tempCountry;
            recordStateModel.CountryIconName = tempCountryIcon;
            CloseBtnClick();
        }
    }

    IEnumerator ScrollAnim()
    {
        // Waiting until end of frame lets the layout size the content before its rect heights are
        // read.
        yield return new WaitForEndOfFrame();
        InitAction();
    }
    
    private void InitAction()
    {
        // Dragging is off during the tween and is turned back on when the move completes.
        m_ScrollRect.enabled = false;
        float viewH = m_ScrollRect.GetComponent<RectTransform>().rect.height;
        float contentH = content.rect.height;
        float cellH = m_GridLayout.cellSize.y;
        float spaceY = m_GridLayout.spacing.y;
        
        float minY = 0;
        float maxY = contentH - viewH;
        
        content.SetLocal_Y(-contentH/2);
        
        // For example, selfCountryIndex 3 with a cell height of 80 gives 85*2+40 = 210, which is
        // then clamped between 0 and content height minus view height.
        float end_PosY = 85*(selfCountryIndex-1)+cellH/2;
        end_PosY = Mathf.Clamp(end_PosY, minY, maxY);
        LeanTween.moveLocalY(content.gameObject, end_PosY, 1).setOnComplete(() =>
        {
            m_ScrollRect.enabled = true;
        });
    }
}

/// <summary>
/// Plain record for one country row: display name, short name (used as flag sprite key and lookup
/// key), and score.
/// </summary>
public class CountryData
{
    public string countryName;
    public string countrySimpleName;
    public int score;

    public CountryData()
    {
    }

    public CountryData(string _countryName, string _countrySimpleName, int _score)
    {
        this.countryName = _countryName;
        this.countrySimpleName = _countrySimpleName;
        this.score = _score;
    }

}
