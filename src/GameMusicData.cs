using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using RSG;
using UnityEngine;

/// <summary>
/// Apple Music state kept for the session: the store country, which checks have passed
/// (GameMusicStatusFlags) and the default song list.
/// </summary>
public class GameMusicData
{
    private static GameMusicData _this;
    public static GameMusicData Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new GameMusicData();
            }
            return _this;
        }
    }

    /// <summary>
    /// Seconds a check may take before its time-out value is used.
    /// </summary>
    private const float CheckTimeout = 5f;

    private GameMusicStatusFlags m_StatusFlags;
    private List<GameMusicSongData> m_SongList = new List<GameMusicSongData>();

    public string CountryCode { get; set; }

    public List<GameMusicSongData> SongList
    {
        get { return m_SongList; }
    }

    public bool HasSongList
    {
        get { return m_SongList.Count > 0; }
    }

    /// <summary>
    /// Reads the song list: a JSON array of objects with trackId, trackName, artist, artwork and
    /// countries (array of country codes).
    /// </summary>
    public void InitSongList(string json)
    {
        m_SongList = JsonMapper.ToObject<List<GameMusicSongData>>(json);
    }

    public bool ContainAuthorizationStatusFlag(GameMusicStatusFlags flag)
    {
        return (m_StatusFlags & flag) == flag;
    }

    public void SetStatusFlag(GameMusicStatusFlags flag, bool passed)
    {
        if (passed)
        {
            m_StatusFlags |= flag;
        }
        else
        {
            m_StatusFlags &= ~flag;
        }
    }

    /// <summary>
    /// Runs one check of the music plug-in and waits for its answer. A valid answer sets the flag;
    /// an invalid one or an error clears it and reports failedValue; no answer in time reports
    /// timeoutValue, which counts if it is valid. onResult gets the value, onFinished whether the
    /// check passed.
    /// </summary>
    public IEnumerator CheckMusicStatus<T>(GameMusicStatusFlags flag, Func<Promise<T>> check, Func<T, bool> isValid,
        T timeoutValue, T failedValue, Action<T> onResult, Action<bool> onFinished)
    {
        bool answered = false;
        T result = timeoutValue;
        check().Then(value =>
        {
            result = isValid(value) ? value : failedValue;
            answered = true;
        }).Catch(e =>
        {
            Debug.Log("GameMusicData: check " + flag + " failed: " + e.Message);
            result = failedValue;
            answered = true;
        });
        float endTime = Time.realtimeSinceStartup + CheckTimeout;
        while (!answered && Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
        bool passed = isValid(result);
        SetStatusFlag(flag, passed);
        if (onResult != null)
        {
            onResult(result);
        }
        if (onFinished != null)
        {
            onFinished(passed);
        }
    }
}
