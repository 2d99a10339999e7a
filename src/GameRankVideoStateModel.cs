/*
 * Typed key-value store over GameRankVideoData: each SetData overload writes into the dictionary
 * for its value type and saves at once, and each getter reads that same dictionary and falls back
 * to a default when the key is absent. Keys are separate per type, so one key can hold an int and
 * a bool at the same time.
 */
using TabTale;

public class GameRankVideoStateModel : StateModel<GameRankVideoData>
{
    public void SetData(string key, bool value)
    {
        // Removing first and then adding overwrites an existing value, since Add alone throws
        // ArgumentException on a duplicate key.
        if (_data.boolKeyValueDic.ContainsKey(key))
        {
            _data.boolKeyValueDic.Remove(key);
        }
        _data.boolKeyValueDic.Add(key,value);
        Save();
    }
    
    public void SetData(string key, int value)
    {
        if (_data.intKeyValueDic.ContainsKey(key))
        {
            _data.intKeyValueDic.Remove(key);
        }
        _data.intKeyValueDic.Add(key,value);
        Save();
    }
    
    public void SetData(string key, float value)
    {
        if (_data.floatKeyValueDic.ContainsKey(key))
        {
            _data.floatKeyValueDic.Remove(key);
        }
        _data.floatKeyValueDic.Add(key,value);
        Save();
    }
    
    public void SetData(string key, string value)
    {
        if (_data.stringKeyValueDic.ContainsKey(key))
        {
            _data.stringKeyValueDic.Remove(key);
        }
        _data.stringKeyValueDic.Add(key,value);
        Save();
    }

    /// <summary>
    /// Missing keys give false here, 0 from GetInt and GetFloat and an empty string from GetString,
    /// so a stored default looks like an absent key unless HasKey is checked.
    /// </summary>
    public bool GetBool(string key)
    {
        if (_data.boolKeyValueDic.ContainsKey(key))
        {
            return _data.boolKeyValueDic[key];
        }
        return false;
    }
    
    public int GetInt(string key)
    {
        if ( _data.intKeyValueDic.ContainsKey(key))
        {
            return _data.intKeyValueDic[key];
        }
        return 0;
    }
    
    public float GetFloat(string key)
    {
        if ( _data.floatKeyValueDic.ContainsKey(key))
        {
            return _data.floatKeyValueDic[key];
        }
        return 0;
    }
    
    public string GetString(string key)
    {
        if ( _data.stringKeyValueDic.ContainsKey(key))
        {
            return  _data.stringKeyValueDic[key];
        }
        return string.Empty;
    }

    /// <summary>
    /// True if the key is in any of the four dictionaries; a key saved only as bool makes this true
    /// while GetInt still returns 0.
    /// </summary>
    public bool HasKey(string key)
    {
        if ( _data.stringKeyValueDic.ContainsKey(key))
        {
            return true;
        }
        if ( _data.intKeyValueDic.ContainsKey(key))
        {
            return true;
        }
        if ( _data.floatKeyValueDic.ContainsKey(key))
        {
            return true;
        }
        if ( _data.boolKeyValueDic.ContainsKey(key))
        {
            return true;
        }
        return false;
    }
}
