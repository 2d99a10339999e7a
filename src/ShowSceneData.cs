/*
 * Plain holder for the show scene's current background music, contest step, video image and music
 * object.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;
using UnityEngine.UI;
using Game;
using TabTale.Zenmenia;

public class ShowSceneData
{
    public string curBgMusic { get; set; }

    public ContestStep curDanceStep;

    public Texture2D curVideoImage;

    public GameObject curBgMusicObj;
}
