using System.Collections.Generic;
using TabTale;

/// <summary>
/// Saved list of country scores under the state name "GameCountryScoreState".
/// </summary>
public class GameCountryScoreData : IStateData
{
    public List<CountryData> countryDataList = new List<CountryData>();
    
    public string GetStateName()
    {
        return "GameCountryScoreState";
    }

    public override string ToString()
    {
        return "GameRecordState: id=";
    }

    public string ToLogString()
    {
        return "GameRecordState: id=";
    }

    /// <summary>
    /// Returns a new empty GameRankVideoData, not a copy of this list.
    /// </summary>
    public IStateData Clone()
    {
        GameRankVideoData newData = new GameRankVideoData();
        return newData;
    }
}
