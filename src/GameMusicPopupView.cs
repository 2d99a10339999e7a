/*
 * Popup listing the songs available in the current country. Start first shows an offline or
 * unavailable message based on the NoInternet and NoAppleMusic flags. Only when both flags are
 * false does it ask GameMusicData for a country code through a coroutine, then fill the grid with
 * the matching songs. Song items report taps through PrepareSongItem. The chosen item is marked
 * selected only when the injected prepared-to-play signal reports success, which also swaps the
 * close button for an animated OK button.
 */
using System;
using Game;
using RSG;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

using P31RestKit;
using TabTale;
using ZenmeNia;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Cloth = UnityEngine.Cloth;
using Object = System.Object;

public class GameMusicPopupView : TallenorGenericPopupBase {

    #region [ Constants & Enums ]

    [SerializeField]
    private GameObject m_SongItemPrefab;
    [SerializeField]
    private GridLayoutGroup m_SongGrid;
    [SerializeField]
    private string m_DefaultSongDataAssetPath = "songs/apple_music_default_song_list";

    #endregion

    #region [ Private Fields ]
    
    private int m_SongCount;

    #endregion

    #region [ Lifecycle ]

    /// <summary>
    /// InitStatus must run first because it hides every panel, including the item panel that
    /// InitCountrySongList re-shows. Both read the status flags, so NoInternet and NoAppleMusic
    /// must be set before Start runs.
    /// </summary>
    protected override void Start() {
        base.Start();
        InitStatus();
        InitCountrySongList ();
    }

    protected override void AddListeners() {
        base.AddListeners();
        songIsPreparedToPlaySignal.AddListener(OnSongIsPreparedToPlay);
    }

    protected override void RemoveListeners() {
        // This handler is detached before the base listeners, the reverse of the order used in
        // AddListeners.
        songIsPreparedToPlaySignal.RemoveListener(OnSongIsPreparedToPlay);
        base.RemoveListeners();
    }

    protected override void OnButtonClickWithButtonId(TallenorUIButtonID buttonID) {
        base.OnButtonClickWithButtonId(buttonID);
        
        if (buttonID == TallenorUIButtonID.Popup_Close) {
            ClosePopup();
        }
    }

    /// <summary>
    /// The bundled default list is loaded from Resources only when GameMusicData has none yet; a
    /// missing asset leaves the data unchanged. One grid item is then added for each song available
    /// in the stored country code.
    /// </summary>
    private void InitSongList() {
        if (!GameMusicData.Instance.HasSongList) {
            TextAsset asset = Resources.Load<TextAsset>(m_DefaultSongDataAssetPath);
            if (asset != null) {
                GameMusicData.Instance.InitSongList(asset.text);
            }
        }

        string countryCode = GameMusicData.Instance.CountryCode;
        List<GameMusicSongData> songList = GameMusicData.Instance.SongList;

        foreach (GameMusicSongData song in songList) {
            if (song.isAvaliableInCountry(countryCode)) {
                AddSongItem(song);
            }
        }

        m_SongGrid.transform.SetLocal_Y(-1000f);
    }

    /// <summary>
    /// The item is parented with worldPositionStays false, so it keeps its prefab-local layout.
    /// Grid height is recomputed from the running count: with cell height 100, spacing 10 and a
    /// third song, it becomes (100 + 10) * 3 = 330.
    /// </summary>
    private void AddSongItem(GameMusicSongData songData) {
        RectTransform rt = (RectTransform)m_SongGrid.transform;
        GameObject go = GameObject.Instantiate(m_SongItemPrefab);
        GameMusicSongItem songItem = go.GetComponent<GameMusicSongItem>();
        songItem.SongData = songData;
        songItem.ParentPopupView = this;
        songItem.transform.SetParent(rt, false);
        m_SongCount++;
        rt.SetHeight((m_SongGrid.cellSize.y + m_SongGrid.spacing.y) * m_SongCount);
    }
    #endregion

    #region [ Dependency Injection ]

    [Inject]
    public NetworkCheck networkCheck { get; set; }

    [Inject]
    public TabTale.MusicManager musicManager { get; set; }

    #endregion

    #region [ Status ]

    [SerializeField]
    private Material m_AppleMusicGrayMaterial;
    [SerializeField]
    private TallenorUINormalButton m_AppleMusicButton;
    [SerializeField]
    private GameObject m_NoInternetGo;
    [SerializeField]
    private GameObject m_NoAppleMusicGo;
    [SerializeField]
    private GameObject musicItemPanel;

    private bool m_NoInternet;
    public bool NoInternet {
        get {
            return m_NoInternet;
        }
        set {
            m_NoInternet = value;
        }
    }
    private bool m_NoAppleMusic;
    public bool NoAppleMusic {
        get {
            return m_NoAppleMusic;
        }
        set {
            m_NoAppleMusic = value;
        }
    }
    public bool ListIsAvailable {
        get {
            return !NoInternet && !NoAppleMusic;
        }
    }

    /// <summary>
    /// All three status objects start hidden. When the list is unavailable exactly one message
    /// appears, with NoInternet taking priority over NoAppleMusic, and the Apple Music button is
    /// greyed out.
    /// </summary>
    private void InitStatus () {
        m_NoInternetGo.SetActive (false);
        m_NoAppleMusicGo.SetActive (false);
        musicItemPanel.SetActive (false);

        if (!ListIsAvailable) {
            if (NoInternet) {
                m_NoInternetGo.SetActive (true);
                Dictionary<string, object> parms = new Dictionary<string, object>();
                parms.Add("Status", "offline");
            } else {
                m_NoAppleMusicGo.SetActive (true);
            }
            DisableAppleMusicButton ();
        }
        else
        {
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("Status", "online");
        }
    }

    /// <summary>
    /// Only the image material changes to the grey one; nothing here touches the button's click
    /// handling.
    /// </summary>
    private void DisableAppleMusicButton () {
        Image image = m_AppleMusicButton.GetComponent<Image> ();
        image.material = m_AppleMusicGrayMaterial;
    }

    /// <summary>
    /// The coroutine accepts any non-empty country code result and stores only non-empty codes, so
    /// an empty answer keeps the previously stored country. The song list is built only when the
    /// completion callback reports success.
    /// </summary>
    private void InitCountrySongList () {
        if (!ListIsAvailable) {
            return;
        }
        musicItemPanel.SetActive (true);
        StartCoroutine (GameMusicData.Instance.CheckMusicStatus<string> (
                GameMusicStatusFlags.AppleMusicCountryCode,
                musicManager.MusicGetTheCountryCode,
                (result) => {
                    return !string.IsNullOrEmpty (result);
                },
                "US",
                string.Empty,
                (code) => {
                    if (!string.IsNullOrEmpty (code)) {
                        GameMusicData.Instance.CountryCode = code;
                    }
                },
                (success) => {
                    if (success) {
                        InitSongList ();
                    }
                }
            )
                       );
    }

    #endregion

    #region [ Selection ]

    private GameMusicSongItem m_CurrSongItem;
    
    /// <summary>
    /// The previous item is deselected at once, but the new one is not selected here. It becomes
    /// selected in SelectCurrSongItem once the prepared signal arrives, so tapping the same item
    /// twice clears its highlight until then.
    /// </summary>
    public void PrepareSongItem (GameMusicSongItem songItem) {
        if (m_CurrSongItem != null) {
            m_CurrSongItem.IsSelected = false;
        }
        m_CurrSongItem = songItem;
    }

    private void SelectCurrSongItem () {
        if (m_CurrSongItem != null) {
            m_CurrSongItem.IsSelected = true;
        }
    }

    #endregion

    #region [ Close Button's OK Button ]

    [Inject]
    public TabTale.MusicSongIsPreparedToPlaySignal songIsPreparedToPlaySignal { get; set; }
    [SerializeField]
    private GameObject closeButtonGo;
    [SerializeField]
    private GameObject closeButtonOkEffect;
    [SerializeField]
    private GameObject closeButtonOK;

    private bool buttonIsOK;
    /// <summary>
    /// A failed preparation leaves the close button unchanged, and the pending item stays
    /// unselected.
    /// </summary>
    private void OnSongIsPreparedToPlay(bool success) {
        if (success) {
            SelectCurrSongItem();
            SwitchCloseButtonToOK();
        }
    }

    /// <summary>
    /// The buttonIsOK guard makes this run once per popup. Any running tween on the OK button is
    /// cancelled and the button shrinks to zero over 0.3 seconds. Then a click sound plays, an
    /// effect spawns at the button's position on its layer, and the button springs back to full
    /// scale over 1 second with an elastic ease.
    /// </summary>
    private void SwitchCloseButtonToOK() {
        if (buttonIsOK) {
            return;
        }
        buttonIsOK = true;
        closeButtonOK.SetActive(true);
        closeButtonGo.SetActive(false);
        LeanTween.cancel(closeButtonOK);
        LeanTween.scale(closeButtonOK, Vector3.zero, 0.3f)
        .onComplete = () => {
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15,false);
            GameObject tmp = GameObject.Instantiate (closeButtonOkEffect);
            tmp.layer = closeButtonOK.layer;
            tmp.transform.localScale = Vector3.one;
            tmp.transform.position = closeButtonOK.transform.position;
            LeanTween.scale(closeButtonOK, Vector3.one, 1f).setEase(LeanTweenType.easeOutElastic);
        };
    }
    #endregion
}
