/*
 * Saved state holding the list of CountryData used for country scores, stored under the state name
 * GameCountryScoreState.
 */
using System.Collections.Generic;
using TabTale;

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
    /// Returns a new GameCountryScoreData holding a copy of this list.
    /// </summary>
    public IStateData Clone()
    {
        GameCountryScoreData newData = new GameCountryScoreData();
        // The List copy constructor copies only references, so both lists share the same
        // CountryData objects and a score change shows in each.
        newData.countryDataList = new List<CountryData>(countryDataList);
        return newData;
    }
}
