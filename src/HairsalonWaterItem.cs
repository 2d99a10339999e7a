/*
 * Runs one patch of foam and water on the head through three one-way stages: foam appears, foam
 * turns to water, and the water is wiped away. Each stage needs the pointer to stay over the item
 * while the matching method is called once per frame, adding Time.deltaTime until a threshold is
 * reached. Time spent over the item is kept when the pointer leaves. The stages are recorded by
 * hasShowPao, hasShowWater and hasClearWater, which are never reset here, and LeanTween handles
 * the fades, the pop-in scale and the shake while wiping.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class HairsalonWaterItem : GameView
{
    RectTransform rect;
    public Image m_pao;
    public Image m_water;

    RectTransform m_paoRect;
    RectTransform m_waterRect;

    public int index;

    [HideInInspector]
    public bool hasShowPao;
    bool hasShowWater;
    bool hasClearWater;
    /// <summary>
    /// Used both as the required hover time and as the half-size of the hit box in ShowPaoHit.
    /// </summary>
    private const float showPaoNeedTime = 0.3f;
    private const float clearPaoNeedTime = 0.3f;
    /// <summary>
    /// Wiping takes longer than the foam steps: 0.8 seconds of hover against 0.3.
    /// </summary>
    private float clearWaterNeedTime = 0.8f;
    float showPaotime;
    float clearPaotime;
    float clearWatertime;
    bool waterInShake;

    /// <summary>
    /// The ping-pong shake tween, created on the first wipe hover, then paused and resumed, and
    /// cleared in clearWaterComplete.
    /// </summary>
    LTDescr m_Action;

    int m_ShampooID;

    protected override void Start()
    {
        base.Start();

        rect = GetComponent<RectTransform>();
        m_paoRect = m_pao.GetComponent<RectTransform>();
        m_waterRect = m_water.GetComponent<RectTransform>();
    }

    public bool ShowPaoHit(Vector3 position, int shampooID, System.Action onComplete)
    {
        // The loop body runs once; each break leaves it and the method returns false.
        while(true)
        {
            if (hasShowPao)
            {
                break;
            }

            if (!IsInRect(position, showPaoNeedTime, showPaoNeedTime))
            {
                break;
            }

            SetShampooID(shampooID);

            // At 60 frames per second deltaTime is about 0.0167, so about 18 frames of hovering
            // reach 0.3 seconds.
            showPaotime += Time.deltaTime;
            if (showPaotime >= showPaoNeedTime)
            {
                hasShowPao = true;
                // The item pops from zero to full scale with an overshoot ease while the foam
                // fades in over one second; onComplete runs when that fade ends.
                rect.localScale = Vector3.zero;
                CCAction.ScaleTo(gameObject, Vector3.one, 1, LeanTweenType.easeOutBack);
                // 泡泡动效
                LeanTween.alpha(m_paoRect, 1, 1).setOnComplete(onComplete);

                // Returns true only on the call that crosses the threshold; later calls return
                // false at the hasShowPao check.
                return true;
            }

            break;
        } 


        return false;
    }

    public void ClearPaoHit(Vector3 position, System.Action onComplete)
    {
        if (hasShowWater)
        {
            return;
        }

        // 去除泡泡
        if (!IsInRect(position))
        {
            return;
        }

        // After 0.3 seconds of hover the foam fades out and the water fades in together; when the
        // water fade ends the foam object is turned off and onComplete runs if one was given.
        clearPaotime += Time.deltaTime;

        if (clearPaotime >= clearPaoNeedTime)
        {
            hasShowWater = true;
            // 显示水效果
            LeanTween.alpha(m_paoRect, 0, 1);
            LeanTween.alpha(m_waterRect, 1, 1).setOnComplete(()=> {
                m_pao.gameObject.SetActive(false);

                if(onComplete != null)
                {
                    onComplete();
                }
            });
        }
    }

    public void ClearWaterHit(Vector3 position, out int remove_index, System.Action onClear)
    {
        // Stays -1 except on the single call that completes the wipe, which HairsalonWaterControl
        // uses to hide the matching head drop.
        remove_index = -1;
        if(hasClearWater)
        {
            return;
        }

        if(IsInRect(position))
        {
            clearWatertime += Time.deltaTime;

            // 抖动
            if (waterInShake == false)
            {
                waterInShake = true;

                    
                    // The first hover starts a tween that moves the water to local x 24 and back
                    // every 0.5 seconds; later hovers resume the paused tween.
                    if (m_Action == null)
                    {
                       m_Action = LeanTween.moveLocalX(m_water.gameObject, 24, 0.5f).setLoopPingPong();
                    }
                    else
                    {
                        LeanTween.resume(m_Action.uniqueId);
                    }



            }

            // 泡泡消失效果
            if (clearWatertime >= clearWaterNeedTime)
            {
                // Once this is set, the early return above makes later calls do nothing, so the
                // index is reported only once.
                hasClearWater = true;
                LeanTween.alpha(m_waterRect, 0, 1).onComplete = ()=> {
                    clearWaterComplete();

                    if(onClear != null)
                    {
                        onClear();
                    }
                };
                remove_index = index; // 移除索引
            }

        }
        else
        {
            // 停止抖动
            if (waterInShake == true)
            {
                // Leaving the item pauses the shake but keeps the accumulated clearWatertime.
                waterInShake = false;
                LeanTween.pause(m_Action.uniqueId);
            }
        }
    }

    public void StopWaterShake()
    {
        if (waterInShake == true)
        {
            waterInShake = false;

            if(m_Action != null)
            {
                LeanTween.pause(m_Action.uniqueId);
            }
        }
    }

    void clearWaterComplete()
    {
        RemoveDropWater();
        // Cancels every tween on the water object, including the looping shake, before the handle
        // is dropped.
        LeanTween.cancel(m_water.gameObject);
        m_Action = null;
        waterInShake = false;
    }

    bool IsInRect(Vector3 trigger, float x = 1, float y = 1)
    {
        // Runs a box test on world x and y with half-sizes x and y: an item at (2, 1) and a
        // pointer at (2.2, 1.1) differ by 0.2 and 0.1, which is inside the 0.3 box of ShowPaoHit.
        if (Mathf.Abs(rect.position.x - trigger.x) < x)
        {
            if (Mathf.Abs(rect.position.y - trigger.y) < y)
            {
                return true;
            }
        }
        return false;
    }

    private void SetShampooID(int shampooID)
    {
        // The sprite changes only when the id changes; ids other than 1 and 2 are stored but keep
        // the current sprite.
        if (m_ShampooID == shampooID)
        {
            return;
        }

        m_ShampooID = shampooID;

        if (shampooID == 1)
        {
            TallenorSprite.SetSprite(m_pao, "water/foam_001", false);
        }
        else if(shampooID == 2)
        {
            TallenorSprite.SetSprite(m_pao, "water/foam_002", false);
        }

    }

    public void AddDropWater()
    {
        HairSalonDropWaterControl dropWaterCtrl = TallenorLoad.Instantiate<HairSalonDropWaterControl>("hair/drop_water", m_waterRect, TallenorLoad.TransStayOption.Non);
        // Each drop gets a random hzTime between 1.5 and 3; RemoveDropWater later hides m_water,
        // and with it the drops parented under it.
        dropWaterCtrl.hzTime = Random.Range(1.5f, 3);
    }

    public void RemoveDropWater()
    {
        m_water.gameObject.SetActive(false);
    }
}
