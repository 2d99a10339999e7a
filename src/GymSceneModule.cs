/*
 * Binds the shared GymData for the gym scene during data setup and unbinds it on cleanup.
 */
using UnityEngine;
using ZenmeNia;

public class GymSceneModule : TallenorSceneModuleBase
{
    public GymSceneModule()
    {
    }

    protected override void InitDatas()
    {
        Bind<GymData>();
        base.InitDatas();
    }

    protected override void CleanDatas()
    {
        Unbind<GymData>();
        base.CleanDatas();
    }
}
