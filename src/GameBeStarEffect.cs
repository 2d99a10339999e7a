/*
 * Makes this object's Image twinkle forever. A coroutine waits a random 0 to 5 seconds, then
 * LeanTween fades the image's alpha from 1 to 0 and back, taking one second each way. OnDestroy
 * cancels the tweens and stops the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameBeStarEffect : MonoBehaviour
{
    private Image m_Star;

    public GameBeStarEffect()
    {
    }

    void Start()
    {
        m_Star = GetComponent<Image>();
        StartCoroutine("ShowEffect");
    }

    IEnumerator ShowEffect()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 5.0f));
            LeanTween.value(gameObject, 1f, 0f, 1f).setOnUpdate((float value)=>{

                m_Star.color = new Color(1f, 1f, 1f, value);

            });
            // The 1.5-second wait lets the one-second fade-out finish and leaves the star hidden
            // for half a second.
            yield return new WaitForSeconds(1.5f);
            LeanTween.value(gameObject, 0f, 1f, 1f).setOnUpdate((float value)=>{

                m_Star.color = new Color(1f, 1f, 1f, value);

            });
            yield return new WaitForSeconds(1f);
        }
    }

    void OnDestroy()
    {
        LeanTween.cancel(gameObject);
        StopCoroutine("ShowEffect");
    }

    void Update()
    {
    }
}
