/*
 * Map scene setup. It binds contest data, the guide signal and dance effect data, binds the
 * rank-close and contest-step signals, and adds the video and daily bonus modules. Each Clean
 * method undoes the bindings or modules of its matching Init method.
 */
using UnityEngine;
using ZenmeNia;

public class MapSceneModule : TallenorSceneModuleBase
{
    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<ContestData>();
        Bind<GuideToEnterSceneSignal>();
        Bind<DanceEffectData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        Unbind<ContestData>();
        Unbind<GuideToEnterSceneSignal>();
        Unbind<DanceEffectData>();
    }

    protected override void InitSignals()
    {
        // The base signals are bound first; CleanSignals unbinds them last, mirroring this order.
        base.InitSignals();

        Bind<RankPopupCloseSignal>();
        Bind<ContestStepControlSignal>();
    }

    protected override void CleanSignals()
    {
        // Unbinds in the reverse order of InitSignals and before base cleanup.
        Unbind<ContestStepControlSignal>();
        Unbind<RankPopupCloseSignal>();
        base.CleanSignals();
    }

    protected override void InitSubModules()
    {
        TallenorMainController.Instance.AddModule<GameVideoModul>();
		TallenorMainController.Instance.AddModule<Game.DailyBonusModule> ();
        base.InitSubModules();
    }

    protected override void CleanSubModules()
    {
        // Removes exactly the modules added in InitSubModules.
        TallenorMainController.Instance.RemoveModule<GameVideoModul>();
		TallenorMainController.Instance.RemoveModule<Game.DailyBonusModule>();
        base.CleanSubModules();
    }
}
