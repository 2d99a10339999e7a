using Game;
using ZenmeNia;

/// <summary>
/// The Show building's dance choice: a dance button sets the dance the Show is entered in, and the
/// Show is entered once the popup has closed. Closing without a choice leaves the dance None, which
/// the map's close handler reads.
/// </summary>
public class MapSelectDancePopup : TallenorGenericPopupBase
{
    [Inject]
    public GameGlobalData globalData { get; set; }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        base.OnButtonClickWithButtonName(buttonName);
        switch (buttonName)
        {
            case "BalletShow": globalData.curEnterDanceType = DanceType.Ballet; CloseBtnClick(); break;
            case "HiphopShow": globalData.curEnterDanceType = DanceType.Hiphop; CloseBtnClick(); break;
            case "JazzShow": globalData.curEnterDanceType = DanceType.Jazz; CloseBtnClick(); break;
            case "LatinShow": globalData.curEnterDanceType = DanceType.Latin; CloseBtnClick(); break;
        }
    }

    protected override void ClosePopup()
    {
        base.ClosePopup();
        if (globalData.curEnterDanceType != DanceType.None)
        {
            TallenorMainController.EnterScene(TallenorSceneID.Show);
        }
    }
}
