/*
 * Saved state for a key-value store with one string-keyed dictionary per value type (string, int,
 * float and bool), registered under the state name GameRankVideoState and filled through
 * GameRankVideoStateModel.
 */
using System.Collections.Generic;
using TabTale;

public class GameRankVideoData :IStateData
{
    public Dictionary<string,string> stringKeyValueDic = new Dictionary<string, string>();
    public Dictionary<string,int> intKeyValueDic = new Dictionary<string, int>();
    public Dictionary<string,float> floatKeyValueDic = new Dictionary<string, float>();
    public Dictionary<string,bool> boolKeyValueDic = new Dictionary<string, bool>();

    public string GetStateName()
    {
        return "GameRankVideoState";
    }

    public override string ToString()
    {
        return "GameRecordState: id=";
    }

    public string ToLogString()
    {
        return "GameRecordState: id=";
    }

    public IStateData Clone()
    {
        GameRankVideoData newData = new GameRankVideoData();
        return newData;
    }
}
