/*
 * Plain record for one saved video: name, scene, time, screenshot path, likes and new flag.
 */
using Game;
public class CommonVideoData
{
    public string videoName = string.Empty;
    public TallenorSceneID sceneID;

    public string dataTime = string.Empty;
    public string screenShotPath = string.Empty;

    public int likesNum = 0;

    public bool isNew = true;
}
