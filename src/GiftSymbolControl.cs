/*
 * On registration, finds the child named gift_symbol and hides it before the base registration
 * runs.
 */
using UnityEngine;
using TabTale;

public class GiftSymbolControl : GameView
{
    GameObject giftSymbol;
    protected override void OnRegister()
	{
        InitUI();
        base.OnRegister();
	}

    void InitUI()
    {
        giftSymbol = transform.Find("gift_symbol").gameObject;
        giftSymbol.SetActive(false);
    }
}
