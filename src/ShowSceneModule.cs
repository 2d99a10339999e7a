/*
 * Registers the show scene's two signal types and three data types with the module base, and
 * unregisters them on cleanup. Signals are bound after the base and unbound before it; data types
 * are bound before the base and unbound before it.
 */
using UnityEngine;
using ZenmeNia;

public class ShowSceneModule : TallenorSceneModuleBase
{
    public ShowSceneModule()
    {
    }

    /// <summary>
    /// Cleanup unbinds the signals in the reverse order of this binding.
    /// </summary>
    protected override void InitSignals()
    {
        base.InitSignals();
        Bind<GameDanceSkillItemBtnClickSignal>();
        Bind<ContestStepControlSignal>();
    }

    protected override void CleanSignals()
    {
        Unbind<ContestStepControlSignal>();
        Unbind<GameDanceSkillItemBtnClickSignal>();
        base.CleanSignals();
    }

    protected override void InitDatas()
    {
        Bind<StageDesignData>();
        Bind<DanceEffectData>();
        Bind<ShowSceneData>();
        base.InitDatas();
    }

    protected override void CleanDatas()
    {
        Unbind<StageDesignData>();
        Unbind<DanceEffectData>();
        Unbind<ShowSceneData>();
        base.CleanDatas();
    }
}
