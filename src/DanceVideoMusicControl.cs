/********************************************************************

**************** dance room music play script **********************

********************************************************************/
using UnityEngine;
using LitJson;
using TabTale;
using ZenmeNia;


public class DanceVideoMusicControl : GameView
{
    /// <summary>
    /// Injected after construction; these are used only from OnRegister onward.
    /// </summary>
    [Inject]
    public SoundManager soundManager { get; set; }
    [Inject]
    public MusicManager musicManager { get; set; }
    [Inject]
    public MusicSongIsPreparedToPlaySignal songIsPreparedToPlaySignal { get; set; }

    // is playing a picked song
    private bool havePickedSong;

    // chosen music song info
    private MusicSongInfo pickedSongInfo;

    private string bgMusicId = string.Empty;

    public bool isPause;
    /// <summary>
    /// Set once playback has been started, or in SetMusicInfo when the main layer is unmuted;
    /// PauseSceneMusic and ResumeSceneMusic use it to start the song only the first time.
    /// </summary>
    public bool musicIsPlayed;
    private bool musicIsStopped;

    /// <summary>
    /// For songs from Apple Music, musicIsPreparedToPlay stays false until the prepared signal
    /// arrives; IsMusicReady reports it.
    /// </summary>
    private bool musicIsPreparing             = false;
    private bool musicIsPreparedToPlay        = false;

    protected override void Start()
    {
        base.Start();

    }

    public void SetMusicInfo(string pBgMusicId, bool pPickSong, MusicSongInfo pSongInfo)
    {
        // Stops all audio, stores the choice, then either prepares the picked song or starts the
        // background music at once.
        TallenorAudio.StopAll();
        bgMusicId = pBgMusicId;

        havePickedSong = pPickSong;

        pickedSongInfo = pSongInfo;

        // When the main layer is unmuted, music counts as already played, so ResumeSceneMusic will
        // not start it a second time.
        if (!soundManager.IsLayerMuted(SoundLayer.Main))
        {
            musicIsPlayed = true;
        }

        if (havePickedSong)
        {
            PreparePickedSong();
        }
        else
        {
            TallenorAudio.PlayBgMusic(bgMusicId);
        }
    }

    public bool IsMusicReady
    {
        // With no picked song this is always true; with one, it turns true once PreparePickedSong
        // or OnSongIsReadyEvent sets the flag.
        get { return havePickedSong ? musicIsPreparedToPlay : true; }
    }

    public void PlaySceneBgMusic()
    {
        if (!TallenorAudio.IsOn)
        {
            return;
        }

        if (havePickedSong)
        {
            musicManager.MusicSetLoop(true);
            musicManager.MusicPlayBySongInfo(pickedSongInfo);
        }
        else
        {
            TallenorAudio.PlayBgMusic(bgMusicId);
        }
    }

    public void StopSceneMusic()
    {
        TallenorAudio.StopAll();

        // Only a picked song is paused through the music manager; background music is covered by
        // StopAll.
        if (havePickedSong)
        {
            musicManager.MusicPause();
            musicIsStopped = true;
        }
    }

    public void PauseSceneMusic(bool pPause)
    {
        // Stored before the IsOn check, so ResumeSceneMusic respects the pause even when audio is
        // off.
        isPause = pPause;
        TallenorAudio.PauseAll(pPause);

        if (!TallenorAudio.IsOn)
        {
            return;
        }

        if (havePickedSong)
        {
            if (pPause)
            {
                if (musicManager.MusicIsPlaying())
                {
                    musicManager.MusicPause();
                }
            }
            else
            {
                // The first unpause starts the song from its info; afterwards playback resumes
                // only if it is not already running.
                if (!musicIsPlayed)
                {
                    musicIsPlayed = true;
                    PlaySceneBgMusic();
                }
                if (!musicManager.MusicIsPlaying())
                {
                    musicManager.MusicPlay();
                }
            }
        }
    }

    public void ResumeSceneMusic()
    {
        // Does nothing while PauseSceneMusic has the music paused.
        if (isPause)
        {
            return;
        }

        TallenorAudio.PauseAll(false);

        if (!TallenorAudio.IsOn)
        {
            return;
        }

        Debug.LogError("XXXXXXX ResumeSceneMusic " + musicIsPlayed);

        // start playing here only in case we're in the first time v2:
        if (!musicIsPlayed)
        {
            musicIsPlayed = true;
            PlaySceneBgMusic();
        }
    }

    void PreparePickedSong()
    {
        Debug.LogError(GetType() + " -> PlayPickedSong : {" + pickedSongInfo + "}");

        if (!TallenorAudio.IsOn)
        {
            Debug.LogError("SSS PlayPickedSong IsLayerMuted true");
            // With audio off, the song is marked ready at once so IsMusicReady does not wait on
            // it.
            OnSongIsReadyEvent(false);
        }
        else
        {
            if (pickedSongInfo.IsSongFromAppleMusic)
            {
                // Songs from Apple Music become ready only when the prepared signal fires; other
                // songs count as ready immediately.
                songIsPreparedToPlaySignal.AddListener(OnSongIsReadyEvent);
                musicIsPreparing = true;
                musicIsPreparedToPlay = false;
            }
            else
            {
                musicIsPreparing = false;
                musicIsPreparedToPlay = true;
            }

            musicManager.MusicSetLoop(true);
            musicManager.MusicPlayBySongInfo(pickedSongInfo);
        }
    }

    void OnSongIsReadyEvent(bool success)
    {
        Debug.LogError(GetType() + " -> OnSongIsPreparedToPlayEvent: " + success + " " + musicManager.MusicIsPlaying());
        // The listener is removed on the first callback; success is not checked, so either outcome
        // marks the song ready.
        songIsPreparedToPlaySignal.RemoveListener(OnSongIsReadyEvent);
        musicIsPreparing = false;
        musicIsPreparedToPlay = true;
    }
}
