/*
 * Shows a hand or finger sprite on the button's main image based on a state, starting as finger,
 * and raises onStateClick after the base click handling.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class NailStateButton : TallenorUINormalButton
{
    [SerializeField]
    Sprite m_SpiteHand;
    [SerializeField]
    Sprite m_SpiteFinger;
    public Action onStateClick = () => { };
    NailButtonState m_State;
    
    public void SetState(NailButtonState state)
    {
        // Setting the current state again changes nothing.
        if (m_State == state)
        {
            return;
        }
        m_State = state;
        if (state == NailButtonState.Finger)
        {
            base.MainImage.sprite = m_SpiteFinger; 
        }
        else
        {
            base.MainImage.sprite = m_SpiteHand;
        }
    }
    protected override void Start()
    {
        base.Start();
        SetState(NailButtonState.Finger);
    }

    protected override void OnClick()
    {
        base.OnClick();
        // The callback defaults to an empty lambda, so clicks work without subscribers unless it
        // is set to null.
        onStateClick();
    }
}
