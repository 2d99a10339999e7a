/*
 * Displays one song row and turns clicks into playback control. Assigning SongData fills the title
 * and artist and loads artwork from Resources. The first click on an unselected row builds song
 * info for the current country code. When the subscription flag is set, it starts looped playback,
 * records the pick in the stage data and dispatches the play signals. Clicks on the selected row
 * toggle between pause and play, and IsSelected ties selection to the play/pause sprite.
 */
using System.IO;

using ZenmeNia;
using TabTale;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameMusicSongItem : GameView, IPointerClickHandler
{
	GameMusicSongData m_SongData;

	[SerializeField] Text m_SongTitle;
	[SerializeField] Text m_SongArtist;
	[SerializeField] RawImage m_SongArtwork;
	[SerializeField] GameObject m_SelectGo;

	[Inject]
	public MusicManager musicManager
	{
		get;
		set;
	}

	[Inject]
	public MusicSuccessPlaySignal successPlaySignal
	{
		get;
		set;
	}

	private WWW m_ArtworkWWW;

	private bool m_IsPlaying = false;

	public GameMusicSongData SongData
	{
		get
		{
			return m_SongData;
		}

		set
		{
			m_SongData = value;

			// Assigning null clears the stored data but leaves the previous labels and artwork on
			// screen.
			if (m_SongData != null)
			{
				InitBySongData();
			}
		}
	}

	private void InitBySongData()
	{
		m_SongTitle.text = SongData.trackName;
		m_SongArtist.text = SongData.artist;
		StartCoroutine(LoadArtwork());
	}

	private IEnumerator LoadArtwork()
	{
		// Only the file name of the artwork path is kept, so "art/cover.png" loads "songs/cover";
		// if nothing is found the current texture stays.
		string artworkPath = Path.GetFileNameWithoutExtension(m_SongData.artwork);
		var artworkTexture = Resources.Load<Texture2D>("songs/" + artworkPath);

		if (artworkTexture != null)
		{
			m_SongArtwork.texture = artworkTexture;
		}

		yield return null;
	}

	[SerializeField] Image m_PlayStatusImage;
	[SerializeField] Sprite m_PlayStatusSprite;
	[SerializeField] Sprite m_PauseStatusSprite;

	public GameMusicPopupView ParentPopupView { get; set; }

	public bool IsSelected
	{
		get
		{
			return m_SelectGo.activeSelf;
		}

		set
		{
			m_SelectGo.SetActive(value);
			// Selecting also marks the row as playing, which switches the icon to the pause
			// sprite; deselecting shows the play sprite.
			IsPlaying = value;
		}
	}

	public bool IsPlaying
	{
		get
		{
			return m_IsPlaying;
		}

		set
		{
			m_IsPlaying = value;
			m_PlayStatusImage.sprite = m_IsPlaying ? m_PauseStatusSprite : m_PlayStatusSprite;
		}
	}

	[Inject]
	public StageDesignData stageData
	{
		get;
		set;
	}

	
	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		if (!IsSelected)
		{
			PreparePlay();
		}
		else
		{
			if (IsPlaying)
			{
				IsPlaying = false;
				musicManager.MusicPause();
				stageData.playOrPauseAppleMusicSignal.Dispatch(false);
			}
			else
			{
				IsPlaying = true;
				musicManager.MusicPlay();
				stageData.playOrPauseAppleMusicSignal.Dispatch(true);
			}
		}
	}

	private void PreparePlay()
	{
		MusicSongInfo songInfo = SongData.ToSongInfo(GameMusicData.Instance.CountryCode);

		if (songInfo == null)
		{
			return;
		}

		// Without the subscription flag no playback or stage state changes; the app only opens an
		// external URL.
		if (GameMusicData.Instance.ContainAuthorizationStatusFlag(GameMusicStatusFlags.AppleMusicSubscription))
		{
			ParentPopupView.PrepareSongItem(this);

			musicManager.MusicSetLoop(true);
			musicManager.MusicPlayBySongInfo(songInfo);

			stageData.havePickedSong = true;
			stageData.pickedSongInfo = songInfo;
			TallenorAudio.StopBgMusic();
			successPlaySignal.Dispatch();
			stageData.playOrPauseAppleMusicSignal.Dispatch(true);
		}
		else
		{
			Application.OpenURL("music://");
		}
	}
}
