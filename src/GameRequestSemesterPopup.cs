/*
 * Fills a popup's text with the semester-lock message for the current scene and sends a close
 * notice to store listeners. Dressup, makeup, contest and show, and hair salon scenes each pick
 * their own localized template. The "XXX" in that template is replaced with the year-semester
 * string.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class GameRequestSemesterPopup : TallenorGenericPopupBase
{
	[SerializeField]
	Text contentText;

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    [Inject]
    public StoreClickSignal storeClickSignal { get; set; }

    protected override void Init()
    {
        base.Init();

        string temp = string.Empty;

        if (gameGlobalData.CurSceneID == TallenorSceneID.DressupBallet ||
            gameGlobalData.CurSceneID == TallenorSceneID.DressupHiphop ||
            gameGlobalData.CurSceneID == TallenorSceneID.DressupJazz ||
            gameGlobalData.CurSceneID == TallenorSceneID.DressupLatin)
        {
            temp = GameLocalization.Get("txt_dressup_select_lock_semester");
        }

        if (gameGlobalData.CurSceneID == TallenorSceneID.Makeup)
        {
            temp = GameLocalization.Get("txt_makeup_select_lock_semester");
        }

        if (gameGlobalData.CurSceneID == TallenorSceneID.Contest || gameGlobalData.CurSceneID == TallenorSceneID.Show)
        {
            temp = GameLocalization.Get("txt_effect_select_lock_semester");
        }

        if (gameGlobalData.CurSceneID == TallenorSceneID.Hairsalon)
        {
            temp = GameLocalization.Get("txt_hairsalon_select_lock_semester");
        }

        // Each "XXX" in the template is replaced with the semester label from the global data.
        contentText.text = temp.Replace("XXX", gameGlobalData.YearSemesterStr);
    }

    protected override void CloseBtnClick()
    {
        // Store listeners get "Close" before the base class closes the popup.
        storeClickSignal.Dispatch("Close");
        base.CloseBtnClick();
    }
}
