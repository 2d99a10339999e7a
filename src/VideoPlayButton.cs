/*
 * Button that runs base click handling, then calls playClick, which must be assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VideoPlayButton : ZenmeNia.TallenorUINormalButton
{
    public System.Action playClick;

    protected override void OnClick()
    {
        base.OnClick();
        playClick();
    }
}
