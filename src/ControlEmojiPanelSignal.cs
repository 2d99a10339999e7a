/*
 * Declares a strange signal with no payload, so listeners receive no data.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class ControlEmojiPanelSignal : Signal
{
    public ControlEmojiPanelSignal ()
    {

    }
}
