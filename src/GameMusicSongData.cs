using System.Collections.Generic;
using TabTale;

/// <summary>
/// One song of the default Apple Music list: its store id, title, artist, artwork file and the
/// store countries it can be played in (empty: everywhere).
/// </summary>
public class GameMusicSongData
{
    public string trackId;
    public string trackName;
    public string artist;
    public string artwork;
    public List<string> countries = new List<string>();

    public bool isAvaliableInCountry(string countryCode)
    {
        if (countries.Count == 0)
        {
            return true;
        }
        return !string.IsNullOrEmpty(countryCode) && countries.Contains(countryCode.ToUpper());
    }

    /// <summary>
    /// Null when the song cannot be played in the given country.
    /// </summary>
    public MusicSongInfo ToSongInfo(string countryCode)
    {
        if (!isAvaliableInCountry(countryCode))
        {
            return null;
        }
        var info = MusicSongInfo.Create(trackId, true);
        info.Title = trackName;
        info.Artist = artist;
        info.ArtworkUrl = artwork;
        return info;
    }
}
