/*
 * Base view for video playback. It holds the render texture, video data, short-video flag and a
 * time counter for subclasses. Its virtual hooks do nothing by default, except that the two
 * coroutines wait for the end of one frame.
 */
using ZenmeNia;
using System.Collections;
using TabTale;
using UnityEngine;

public class RecordVideoBase : GameView
{
    public RenderTexture curRenderTex;
    public Game.GameVideoData curVideoData;
    public bool isShortVideo;

    protected float videoTimeCount;
    protected override void Start()
    {
        base.Start();
    }
    protected override void OnRegister()
    {
        base.OnRegister();
    }
    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }
    public virtual IEnumerator InitAllAssets()
    {
        yield return new WaitForEndOfFrame();
    }



    public virtual IEnumerator StartPlayVideo()
    {
        yield return new WaitForEndOfFrame();
    }

    public virtual void PauseVideo(bool pPause)
    {
        
    }
    public virtual void StopVideo()
    {
        
    }
    public virtual void CloseVieo()
    {

    }

}
