/*
 * Builds the scene backdrop: on a low-end device it instantiates the low-detail prefab as a child,
 * otherwise the normal one, then places it at local z -3.71. It destroys that instance when this
 * object is destroyed.
 */
using UnityEngine;
using ZenmeNia;

public class SceneBaseControl : MonoBehaviour
{
    [SerializeField] GameObject NormalObject;
    [SerializeField] GameObject LowObject;
    GameObject curScene;
    void Awake()
    {
        if (CCTool.IsLowDevice())
        {
            curScene = TallenorLoad.InstantiateOrCreate(LowObject, transform, TallenorLoad.TransStayOption.Non);
        }
        else
        {
            curScene = TallenorLoad.InstantiateOrCreate(NormalObject, transform, TallenorLoad.TransStayOption.Non);
        }
        curScene.transform.localPosition = new Vector3(0f, 0f, -3.71f);
    }

    void OnDestroy()
    {
        if (curScene != null)
        {
            Destroy(curScene);
            curScene = null;
        }
    }
}
