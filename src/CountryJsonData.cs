/*
 * Parses a JSON array of countries from a Resources text asset into display names and "Flags/"
 * sprite paths. It also passes the player's chosen country name and icon through to the shared
 * GameRecordStateModel. InitSpecialCountry must run before GetSpecialCountry, which draws from
 * that pool without replacement.
 */
using System;
using System.Collections.Generic;
using Game;
using LitJson;
using UnityEngine;

public class CountryJsonData
{
    /// <summary>
    /// Created on the first read of Instance, so the asset is loaded and parsed then rather than at
    /// class load.
    /// </summary>
    private static CountryJsonData _this;
    private string path = "countryjson";
    private JsonData jd;

    private GameRecordStateModel recordStateModel;

    private List<string> specialCountryList;
    private CountryJsonData()
    {
        jd = JsonMapper.ToObject(Resources.Load<TextAsset>(path).text);
        recordStateModel = ZenmeNia.TallenorRoot.GetInstance<GameRecordStateModel>();
    }

    public static CountryJsonData Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new CountryJsonData();
            }

            return _this;
        }
    }

    public string GetCountryName(int i)
    {
        string name = jd[i]["en"].ToString();
        return name;
    }

    public string GetCountryIcon(int i)
    {
        // The code field is lowercased and prefixed, so a code of "US" becomes "Flags/us".
        string icon = jd[i]["code"].ToString();
        icon = "Flags/" + icon.ToLower();
        return icon;
    }

    public string GetRecordCountryName()
    {
        return recordStateModel.CountryName;
    }

    public string GetRecordCountryIcon()
    {
        string icon = recordStateModel.CountryIconName;
        return icon;
    }

    public void SetRecordCountryName(string name)
    {
        recordStateModel.CountryName = name;
    }

    public void SetRecordCountryIcon(string name)
    {
        recordStateModel.CountryIconName = name;
    }

    public string GetRandomCountryIcon()
    {
        // The int overload of Random.Range excludes its upper bound, so index runs from 0 to 193
        // and the array must hold at least 194 entries.
        int index = UnityEngine.Random.Range(0, 194);
        string icon = jd[index]["code"].ToString();
        icon = "Flags/" + icon.ToLower();
        return icon;
    }

    public void InitSpecialCountry()
    {
        specialCountryList = new List<string>();
        specialCountryList.Add("Flags/us");
        // A path listed twice can be drawn twice before the pool runs out.
        specialCountryList.Add("Flags/us");
        specialCountryList.Add("Flags/ru");
        specialCountryList.Add("Flags/ru");
        specialCountryList.Add("Flags/br");
        specialCountryList.Add("Flags/br");
        specialCountryList.Add("Flags/ca");
        specialCountryList.Add("Flags/cn");
        specialCountryList.Add("Flags/fr");
        specialCountryList.Add("Flags/de");
        specialCountryList.Add("Flags/jp");
        specialCountryList.Add("Flags/ro");
        specialCountryList.Add("Flags/hu");
        specialCountryList.Add("Flags/bg");
        // The record icon is added only when it is not already present; otherwise "Flags/il" takes
        // its slot, so the pool always holds fifteen entries after this method.
        if (specialCountryList.Contains(Instance.GetRecordCountryIcon()))
        {
            specialCountryList.Add("Flags/il");
        }
        else
        {
            specialCountryList.Add(Instance.GetRecordCountryIcon());
        }
    }

    public string GetSpecialCountry()
    {
        string specialCountryName = string.Empty;
        // Returns an empty string when InitSpecialCountry has not run or every entry has already
        // been drawn.
        if (!ReferenceEquals(specialCountryList, null) && specialCountryList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, specialCountryList.Count);
            specialCountryName = specialCountryList[index];
            specialCountryList.RemoveAt(index);
        }
        return specialCountryName;
    }
}
