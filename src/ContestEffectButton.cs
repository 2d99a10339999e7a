/*
 * A button that, on click, runs the base click handling and then passes its serialized category
 * and index to onEffectClick.
 */
using ZenmeNia;
using System;
using UnityEngine;

public class ContestEffectButton : TallenorUINormalButton
{
    [SerializeField]
    private ContestCategory category;
    [SerializeField]
    private int index;

    /// <summary>
    /// Starts as an empty lambda so OnClick can invoke it without a null check while nothing is
    /// subscribed.
    /// </summary>
    public Action<ContestCategory, int> onEffectClick = (a, b) => { };

    protected override void OnClick()
    {
        base.OnClick();
        onEffectClick(category, index);
    }
}
