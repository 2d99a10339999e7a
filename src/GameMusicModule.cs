/*
 * Binds the music plug-in's signals and manager when the module sets up, and unbinds the same set
 * when it cleans up.
 */
using TabTale;
using ZenmeNia;

/// <summary>
/// Sub-module of the start module: binds the music plug-in (MusicManager) and its signals for the
/// whole game.
/// </summary>
public class GameMusicModule : TallenorModuleBase
{
    protected override void InitSignals()
    {
        base.InitSignals();
        // Every signal bound here has a matching Unbind in CleanSignals, so the two lists must be
        // kept in step when one is added or removed.
        Bind<MusicPickedSongSignal>();
        Bind<MusicUserDidCancelPickingSignal>();
        Bind<MusicReceivedMusicStatusSignal>();
        Bind<MusicSongPlayingFinishSignal>();
        Bind<MusicSongIsPreparedToPlaySignal>();
        Bind<MusicGetCountryCodeFinishedSignal>();
        Bind<MusicCheckAppleMusicsubscriptionFinishedSignal>();
        Bind<MusicSuccessPlaySignal>();
    }

    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<MusicManager>();
    }

    protected override void CleanDatas()
    {
        // Cleanup runs opposite to setup: this module's bindings are removed before the base class
        // cleans up its own.
        Unbind<MusicManager>();
        base.CleanDatas();
    }

    protected override void CleanSignals()
    {
        Unbind<MusicPickedSongSignal>();
        Unbind<MusicUserDidCancelPickingSignal>();
        Unbind<MusicReceivedMusicStatusSignal>();
        Unbind<MusicSongPlayingFinishSignal>();
        Unbind<MusicSongIsPreparedToPlaySignal>();
        Unbind<MusicGetCountryCodeFinishedSignal>();
        Unbind<MusicCheckAppleMusicsubscriptionFinishedSignal>();
        Unbind<MusicSuccessPlaySignal>();
        base.CleanSignals();
    }
}
