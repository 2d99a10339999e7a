/*
 * Keeps a saved list of recorded-video strings and writes PNG textures to the persistent data
 * folder. CommonVideoStateData holds the list, and the generic state model stores it as _data.
 * CommonVideoStateModel edits that list and calls Save after each change, while the texture
 * helpers touch only files.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CommonVideo
{
    public class CommonVideoStateData : TabTale.IStateData
    {
        public List<string> recordVideoList = new List<string>();

        public string GetStateName()
        {
            return "CommonVideoState";
        }
        public override string ToString()
        {
            return string.Format("CommonVideoState");
        }
        public string ToLogString()
        {
            return string.Format("[CommonVideoStateData Num: {0}]", recordVideoList.Count);
        }
        public TabTale.IStateData Clone()
        {
            // The clone gets its own list, so adding or removing entries on one copy leaves the
            // other alone; the strings are shared.
            CommonVideoStateData returnClone = new CommonVideoStateData();
            returnClone.recordVideoList = new List<string>(recordVideoList);
            return returnClone;
        }
    }
}
public class CommonVideoStateModel : TabTale.StateModel<CommonVideo.CommonVideoStateData>
{
    public List<string> recordVideoList
    {
        get { return _data.recordVideoList; }
        // The assigned list becomes the stored list, so later changes made directly on it are not
        // followed by Save.
        set
        {
            _data.recordVideoList = value;
            Save();
        }
    }

    public void AddVideoByString(string pJson)
    {
        _data.recordVideoList.Add(pJson);
        Save();
    }

    /// <summary>
    /// An out-of-range index throws before Save runs, so nothing is saved for that call.
    /// </summary>
    public void RemoveVideoByIndex(int pIndex)
    {
        _data.recordVideoList.RemoveAt(pIndex);
        Save();
    }

    public void SetVideoByIndex(int pIndex, string pJson)
    {
        _data.recordVideoList[pIndex] = pJson;
        Save();
    }

    /// <summary>
    /// Save is not called here; the PNG goes straight to disk and replaces any file with the same
    /// name.
    /// </summary>
    public void SaveTextureToPersistence(Texture2D pTexture, string pName)
    {
        byte[] tBytes = pTexture.EncodeToPNG();
        File.WriteAllBytes(GetTexturePathByPersistence(pName), tBytes);
    }

    public string GetTexturePathByPersistence(string pName)
    {
        return Application.persistentDataPath + "/" + pName + ".png";
    }
}
