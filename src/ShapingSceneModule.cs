/*
 * Registers the shaping scene's two click signals, the makeup click and drag-start signals,
 * ShapingData and MakeupGlobalData on top of the base makeup module, and unbinds them before the
 * base cleanup runs. The data hooks only defer to the base.
 */
using ZenmeNia;
using Game;

public class ShapingSceneModule : TallenorMakeupSceneModule
{
    protected override void InitSignals()
    {
        base.InitSignals();
        Bind<ShapingCategoryClickSignal>();
        Bind<ShapingItemClickSignal>();
        Bind<MakeupItemClickSignal>();
        Bind<MakeupItemDragStartSignal>();
        Bind<ShapingData>();
        Bind<MakeupGlobalData>();

    }

    protected override void CleanSignals()
    {
        Unbind<ShapingCategoryClickSignal>();
        Unbind<ShapingItemClickSignal>();
        Unbind<MakeupItemClickSignal>();
        Unbind<MakeupItemDragStartSignal>();
        Unbind<ShapingData>();
        Unbind<MakeupGlobalData>();
        base.CleanSignals();
    }

	protected override void InitDatas ()
	{
        base.InitDatas();
	}

    protected override void CleanDatas()
    {
        base.CleanDatas();
    }
}
