using System;
using UnityEngine;

public class GameCountryTool
{
    private static GameCountryTool _this;


    private GameCountryTool()
    {
    }

    public static GameCountryTool Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new GameCountryTool();
            }

            return _this;
        }
    }

    /// <summary>
    /// Falls back to "us" on every platform except Android.
    /// </summary>
    public string GetCountrySimpleName()
    {
        string countryName = "us";
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                countryName = GetAndroidCountry();
                break;
        }

        return countryName;
    }



    /// <summary>
    /// Expects a value like "en_US": the part after the first underscore, cut to two letters and
    /// lower-cased, gives "us".
    /// </summary>
    private string GetAndroidCountry()
    {
        string country = TallenorCommonAndroid.GetCurrentLanguage();
        Debug.LogError("androidcountry:" + country);
        string[] countryArray = country.Split(new char[] { '_' });
        string xx = countryArray[1];
        string getCountryName = xx.Substring(0, 2).ToLower();
        return getCountryName;
    }
}
