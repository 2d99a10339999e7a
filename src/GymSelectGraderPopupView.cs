/*
 * Popup where the player picks a difficulty. Every exit, the close button included, writes
 * gymData.gymCrtGrade and dispatches gymSelectGrade once.
 */
using UnityEngine;
using ZenmeNia;

public class GymSelectGraderPopupView : TallenorGenericPopupBase
{
    public GymSelectGraderPopupView()
    {
    }

    [Inject]
    public GymData gymData { get; set; }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        base.OnButtonClickWithButtonName(buttonName);
        switch (buttonName)
        {
            case "EasyButton":
                gymData.gymCrtGrade = GYMGrade.Easy;
                gymData.gymSelectGrade.Dispatch();
                // base.CloseBtnClick skips this class's override, which would reset the grade to
                // Easy and dispatch again.
                base.CloseBtnClick();
                break;
            case "MediumButton":
                gymData.gymCrtGrade = GYMGrade.Normal;
                gymData.gymSelectGrade.Dispatch();
                base.CloseBtnClick();
                break;
            case "HardButton":
                gymData.gymCrtGrade = GYMGrade.Hard;
                gymData.gymSelectGrade.Dispatch();
                base.CloseBtnClick();
                break;
        }
    }

    protected override void CloseBtnClick()
    {
        // Dismissing without a choice falls back to Easy.
        gymData.gymCrtGrade = GYMGrade.Easy;
        gymData.gymSelectGrade.Dispatch();
        base.CloseBtnClick();
    }
}
