/*
 * Store info popup that scales in over 0.4 s and listens for the back button while registered. On
 * close it scales out, reports popupName through the closed signal and destroys itself.
 */
using UnityEngine;
using ZenmeNia;

public class GameStoreInfoPopup : TabTale.GameView,TabTale.IBackButtonListener
{
    [Inject]
    public TabTale.IBackButtonService backButtonService { get; set; }
    [Inject]
    public TallenorPopupClosedSignal popupClosedSignal { get; set; }
    public GameObject scaleParent;

    public string popupName = "GameStoreInfoPopup";
    /// <summary>
    /// False until the intro tween ends and again once closing starts, so a back press during
    /// either animation is ignored.
    /// </summary>
    private bool handleBackeEvent;

    protected override void OnRegister()
    {
        base.OnRegister();

        SubscribeToBackButtonEvent();
    }

    protected override void OnUnRegister()
    {
        UnSubscribeFromBackButtonEvent();

        base.OnUnRegister();
    }

    protected override void Start()
    {
        base.Start();
        scaleParent.transform.localScale = Vector3.zero;
        LeanTween.scale(scaleParent, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
            handleBackeEvent = true;
        });
    }

    public void ClosePopup()
    {
        handleBackeEvent = false;
        LeanTween.scale(scaleParent, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            popupClosedSignal.Dispatch(popupName);
            Destroy(gameObject);
        });
    }

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
        // Returns true even when ignoring the press, so the press is always reported as handled.
        if(!handleBackeEvent)
            return true;

        ClosePopup();
        return true;
    }
}
