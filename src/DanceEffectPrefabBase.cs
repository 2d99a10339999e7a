/*
 * Runs a dance effect for a set time and then removes it: OnRegister sets a deadline of Time.time
 * plus effectTime, InitEffectData stores the item data and starts the timer, and LateUpdate ends
 * the effect after the deadline by raising effectFinishedEvent and destroying the object.
 * Subclasses add per-frame work in ProcessEffectUpdate.
 */
using UnityEngine;
using TabTale;

///<summary>
///舞蹈特效的基类
///</summary>
public class DanceEffectPrefabBase : GameView
{   
    public float effectTime = 0f; //特效播放时间
    ///<summary>
    ///已播放的时间
    ///</summary>
    protected float timeCount;
    protected EffectItemData selfData;                          //效果数据  
    private static System.Action<EffectItemData> dmf;
    /// <summary>
    /// The empty default delegate lets it be invoked without a null check.
    /// </summary>
    public System.Action<EffectItemData> effectFinishedEvent = delegate(EffectItemData f){};    //effect 特效播完之后 通知管理模块删除
    protected bool startEffect = false;
    protected Transform _flower;
    public Transform Flower
    {
        set
        {
            _flower = value;
        }
    }
    protected override void OnRegister()
    {
        base.OnRegister();
        timeCount = Time.time + effectTime;         //初始化剩余时间
    }
    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    void LateUpdate()
    {
        // For example, registered at time 5 with effectTime 2, the effect ends on the first
        // LateUpdate after 7, but only once InitEffectData has run.
        if ( startEffect && timeCount < Time.time)
        {
           ProcessEffectOver(); 
        }     
        ProcessEffectUpdate();
    }

    //初始化item的数据 或者 index 这些能区别每个特效 使用 每个特效类型的数据结构
    public virtual void InitEffectData(EffectItemData pItemData)
    {
        selfData = pItemData;
        startEffect = true;
    }               
    protected virtual void InitFollowerBone()               
    {

    }
    protected virtual void ProcessEffectUpdate()
    {

    }
    //特效完成
    protected virtual void ProcessEffectOver()
    {
        startEffect = false;
        if (selfData != null)
        {
            effectFinishedEvent(selfData);
        }
        GameObject.Destroy(gameObject);
    }
}
