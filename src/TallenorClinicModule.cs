/*
 * Binds the clinic scene's signals and its data object to the scene module, and unbinds them in
 * the matching clean methods. The bind and unbind lists hold the same seven signals, so a signal
 * added to one list must be added to the other.
 */
using ZenmeNia;
using UnityEngine;

public class TallenorClinicModule : TallenorSceneModuleBase
{

   protected override void InitSignals()
   {
       base.InitSignals();
       this.Bind<ClinicTipsSignal>();
       this.Bind<ClinicHandSignal> ();
       this.Bind<ClinicResetAnim>();
       this.Bind<ClinicPlayAnim> ();
       this.Bind<ClinicItemDragSingal>();
        this.Bind<ClinicPlayWinAnim>();
        this.Bind<ClinicItemComplete>();
    }
    protected override void CleanSignals()
    {
        base.CleanSignals();
        this.Unbind<ClinicTipsSignal>();
        this.Unbind<ClinicHandSignal>();
        this.Unbind<ClinicResetAnim>();
        this.Unbind<ClinicPlayAnim>();
        this.Unbind<ClinicItemDragSingal>();
        this.Unbind<ClinicPlayWinAnim>();
        this.Unbind<ClinicItemComplete>();
    }

    protected override void InitDatas()
    {
        base.InitDatas();
        // TallenorClinicData is bound here; ClinicSceneManager also calls Clean on it when it
        // unregisters.
        this.Bind<TallenorClinicData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        this.Unbind<TallenorClinicData>();
    }
}
