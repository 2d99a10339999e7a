/*
 * Popup that edits the current role's name. It shows the stored name and keeps saving blocked
 * while the entered text is blank. On save it writes the name into GameGlobalData, persists it
 * with SaveRoleInfos and dispatches ShapingNameChangeSignal with the new name. In the Intro scene
 * it opens with a blank field, lifts the panel and focuses the input, and in every scene the panel
 * sits 70 units higher while the field has focus. Leaving with the back button either saves the
 * entered name or, when saving is blocked, sends the unchanged stored name again.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class ShapingNamePopup : TallenorGenericPopupBase
{
    [SerializeField]
    private Text m_Text;                    //  更改名字的文字      
    [SerializeField]
    InputField m_InputField;                //  名字文字輸入
    [SerializeField]
    GameObject disableSaveBtn;
    /// <summary>
    /// Set the first time the field gains focus, so the stored name is reloaded into the field only
    /// once per popup instance.
    /// </summary>
    bool initName;
    TouchScreenKeyboard touchKeyboard;
    bool showName;
    [Inject]
    public ShapingNameChangeSignal shapingNameChangeSignal{get;set;}
    [Inject]
    public GameGlobalData globalData { get; set; }

    protected override void Start()
    {
        base.Start();

        m_Text.text = globalData.curRoleInfos.name;
        m_InputField.text= globalData.curRoleInfos.name;



        // In the Intro scene the field starts as three spaces and the label starts empty. Update
        // treats both as blank, so saving stays blocked until a name is typed.
        if (globalData.CurSceneID == TallenorSceneID.Intro)
        {
            m_InputField.text = "   ";
            m_Text.text = string.Empty;           
        }
    }

    protected override void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
    {
        switch (buttonID)
        {
            case TallenorUIButtonID.Popup_Save:
                // The new name is taken from the m_Text label, not from m_InputField.
                string tPlayerNewName = m_Text.text;
                globalData.curRoleInfos.name = tPlayerNewName;
                globalData.SaveRoleInfos();
                shapingNameChangeSignal.Dispatch(tPlayerNewName);
                CloseBtnClick();
                break;
            default:
                base.OnButtonClickWithButtonId(buttonID);
                break;
        }
    }
  

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        switch (buttonName)
        {
            // Same save as Popup_Save, except that the popup stays open afterwards.
            case "IntroSaveNameBtn":
                string tPlayerNewName = m_Text.text;
                globalData.curRoleInfos.name = tPlayerNewName;
                globalData.SaveRoleInfos();
                shapingNameChangeSignal.Dispatch(tPlayerNewName);
                break;
            default:
                base.OnButtonClickWithButtonName(buttonName);
                break;
        }
    }


    protected override void OnShowFinished()
    {
        base.OnShowFinished();

        if (globalData.CurSceneID == TallenorSceneID.Intro)
        {
            // Update resets this height every frame from the field's focus, so the lift only holds
            // while the activated field keeps focus.
            m_ScaleParent.transform.SetLocal_Y(70);
            m_InputField.ActivateInputField();
        }
  
    }
  
    void Update()
    {
        if (m_InputField.isFocused)
        {
            if (!initName)
            {
                m_Text.text = globalData.curRoleInfos.name;
                m_InputField.text = globalData.curRoleInfos.name;
                initName = true;
            }
            m_ScaleParent.transform.SetLocal_Y(70);
        }
        else
        {
            m_ScaleParent.transform.SetLocal_Y(0);
        }

        // Blank means empty or whitespace only, in either the label or the field. The visibility
        // of disableSaveBtn is also what OnBackButtonPress checks.
        if (m_Text.text.Trim() == string.Empty|| m_InputField.text.Trim()==string.Empty|| string.IsNullOrEmpty(m_Text.text)|| string.IsNullOrEmpty(m_InputField.text))
        {
            disableSaveBtn.SetActive(true);
        }
        else
        {
            disableSaveBtn.SetActive(false);
        }
    }

    protected override bool OnBackButtonPress()
    {
        // A blank name is never saved. Instead, the old stored name is dispatched again so
        // listeners still receive a name.
        if (disableSaveBtn.activeSelf)
        {
            shapingNameChangeSignal.Dispatch(globalData.curRoleInfos.name);
        }
        else
        {
            string tPlayerNewName = m_Text.text;
            globalData.curRoleInfos.name = tPlayerNewName;
            globalData.SaveRoleInfos();
            shapingNameChangeSignal.Dispatch(tPlayerNewName);
        }

        return base.OnBackButtonPress();
    }
   
}
