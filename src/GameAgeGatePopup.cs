using UnityEngine;
using ZenmeNia;

/// <summary>
/// The age gate: the tapped age item's age is kept, then the popup closes; the service's close
/// handler decides on sign-in.
/// </summary>
public class GameAgeGatePopup : TallenorGenericPopupBase
{
    protected override void Init()
    {
        base.Init();
        foreach (GameAgeGateDragView item in GetComponentsInChildren<GameAgeGateDragView>())
        {
            item.onClickSignal.AddListener(OnAgeClick);
        }
    }

    private void OnAgeClick(GameObject item)
    {
        TallenorGcGpgsService.Instance.SetAgeGateAge(item.GetComponent<GameAgeGateDragView>().targetAge);
        CloseBtnClick();
    }
}
