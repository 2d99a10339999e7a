//为了进行模块化，把场景的signal都移到这边顺便可以看清楚工程用了哪些signal

using ZenmeNia;

/// <summary>
/// Registers the salon scene's signals with the scene module base class.
/// </summary>
public class HairsalonSceneModule : TallenorSceneModuleBase
{

    protected override void InitSignals()
    {
        base.InitSignals();
        // Each signal bound here is unbound in CleanSignals, so a signal added to one list must
        // also be added to the other.
        Bind<HairSalonToNextStepSignal>();

        Bind<HairSalonPlayCompletePSSignal>();
        Bind<HairSalonSwitchAnimationSignal>();
        Bind<HairSalonPutdownHairSignal>();

    }

    protected override void CleanSignals()
    {
        base.CleanSignals();
        Unbind<HairSalonToNextStepSignal>();
        Unbind<HairSalonPlayCompletePSSignal>();
        Unbind<HairSalonSwitchAnimationSignal>();
        Unbind<HairSalonPutdownHairSignal>();
    }

    /// <summary>
    /// There is no salon-specific data; both data hooks only defer to the base class.
    /// </summary>
    protected override void InitDatas()
    {
        base.InitDatas();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
    }

}
