/*
 * Adds SpaNextSignal and SpaCategorySignal bindings after the base data setup, and removes them
 * before the base clean-up, in reverse order.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.command.api;
using Game;
using strange.extensions.context.api;
using ZenmeNia;

public class SpaSceneModule : TallenorSceneModuleBase
{
    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<SpaNextSignal>();
        Bind<SpaCategorySignal>();
    }

    protected override void CleanDatas()
    {
        Unbind<SpaNextSignal>();
        Unbind<SpaCategorySignal>();
        base.CleanDatas();
    }
}
