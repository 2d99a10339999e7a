/*
 * Runs one guide coroutine at a time for the shampoo, shower and dryer steps. PlayGuide stops any
 * running guide and starts a new one with the transform for that category, while other categories
 * only stop the old one; StopGuide just stops it. The coroutine can first wait five seconds and
 * then waits in eight-second steps until it is stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HairsalonGuideControl : MonoBehaviour {
    [SerializeField]
    Transform ShampooStart;
    [SerializeField]
    Transform ShowerStart;
    [SerializeField]
    Transform DirerEnd;
    [SerializeField]
    Transform GuideEnd;

    private Coroutine m_GuideCoroutine;

    public void PlayGuide(HairsalonCategory category, bool wait = false)
    {
        if(m_GuideCoroutine != null)
        {
            StopCoroutine(m_GuideCoroutine);
        }

        if(category == HairsalonCategory.Shampoo)
        {
            m_GuideCoroutine = StartCoroutine(CoroutineGuide(ShampooStart, wait));
        }
        else if(category == HairsalonCategory.Shower)
        {
            m_GuideCoroutine = StartCoroutine(CoroutineGuide(ShowerStart, wait));
        }
        else if(category == HairsalonCategory.Direr)
        {
            m_GuideCoroutine = StartCoroutine(CoroutineGuide(DirerEnd, wait));
        }
    }

    public void StopGuide()
    {
        if(m_GuideCoroutine != null)
        {
            StopCoroutine(m_GuideCoroutine);
        }
    }


    IEnumerator CoroutineGuide(Transform start, bool wait)
    {
        if (wait)
        {
            yield return new WaitForSeconds(5f);
        }
     

        // The loop never ends by itself; only StopCoroutine through PlayGuide or StopGuide, or
        // deactivating or destroying the GameObject, ends it.
        while (true)
        {
            yield return new WaitForSeconds(8);
        }
    }
}
