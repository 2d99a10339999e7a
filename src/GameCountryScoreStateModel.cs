/*
 * Wraps the saved country score list and writes the state back whenever the list is replaced or a
 * score is added.
 */
using System;
using System.Collections.Generic;
using TabTale;

public class GameCountryScoreStateModel : StateModel<GameCountryScoreData>
{
    

    public List<CountryData> CountryDataList
    {
        get { return _data.countryDataList; }
        set
        {
            _data.countryDataList = value;
            Save();
        }
    }
    
    public void AddCountryData(string countryName,int newScore)
    {
        foreach (var data in CountryDataList)
        {
            // Matches on the short name; every matching entry gains newScore and saves, and no
            // match leaves the state unsaved.
            if (data.countrySimpleName.Equals(countryName))
            {
                data.score += newScore;
                Save();
            }
        }
    }
}
