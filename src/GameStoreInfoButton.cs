/*
 * Info button that, after its base click handling, instantiates the StoreInfoPopup prefab under
 * popupParent, which defaults to the button's own parent. A live popup reference blocks a second
 * copy; once destroyed, it compares equal to null.
 */
using UnityEngine;
using ZenmeNia;
using Game;
using TabTale;

public class GameStoreInfoButton : TallenorUINormalButton 
{
    private GameObject storeInfoPopup;
    public Transform popupParent;

    protected override void Start()
    {
        base.Start();

        if (popupParent == null)
        {
            popupParent = this.transform.parent;
        }
    }

    protected override void OnClick()
    {
        base.OnClick ();
        ShowStoreInforPopup();
    }

    private void ShowStoreInforPopup()
    {
        if (storeInfoPopup != null)
        {
            return;
        }
        storeInfoPopup = TallenorLoad.Instantiate("StoreInfoPopup", popupParent, TallenorLoad.TransStayOption.Non);
    }
}
