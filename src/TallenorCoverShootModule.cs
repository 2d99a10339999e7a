/*
 * Binds the four cover shoot signals when the module sets up its signals and unbinds the same four
 * on cleanup, so popups and the scene manager can have them injected.
 */
using UnityEngine;
using strange.extensions.context.api;
using ZenmeNia;
using Game;

public class TallenorCoverShootModule : TallenorSceneModuleBase {

    protected override void InitSignals()
    {
        base.InitSignals();
        Bind<CSCoverShowSingal>();
        Bind<CSStartSelectedSingal>();
        Bind<CSRetrySingal>();
        Bind<CSCreateStarSignal>();
    }

    protected override void CleanSignals()
    {
        base.CleanSignals();
        Unbind<CSCoverShowSingal>();
        Unbind<CSStartSelectedSingal>();
        Unbind<CSRetrySingal>();
        Unbind<CSCreateStarSignal>();
    }
}
