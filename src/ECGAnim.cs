/*
 * Plays the heart-monitor effect. The bar slides in from x -222 to 122, and the wave image fills
 * three times. Each time the fill reaches 0.9, the next heart icon appears at full scale and
 * pulses. The bar then slides back out.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
public class ECGAnim : MonoBehaviour, IDragItemAnim
{
    /// <summary>
    /// 心电图的动画bar
    /// </summary>
    public GameObject heartBeatParentObj;
    public Image waveImg;
    public GameObject[] hearts;

    public float speed;
    void Start()
    {
        heartBeatParentObj.transform.SetLocal_X(-222);
    }

    public void Play()
    {
		StartCoroutine (PlayToolEffect ());
    }


    public IEnumerator PlayToolEffect()
    {
        TallenorAudio.PlaySound("sfx/hospital_04_heartbeat_tester", false);

        LeanTween.moveLocalX(heartBeatParentObj, 122, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);

        int pHeartBeatingNum = 0;
        while (pHeartBeatingNum < 3)
        {
            // fillAmount grows by speed per second, so with speed 2 one wave takes about 0.5 s.
            while (waveImg.fillAmount < 1)
            {
                waveImg.fillAmount += Time.deltaTime * speed;
                if(waveImg.fillAmount>=0.9f){
                    // A heart scale of 0 marks it as not yet shown, so each heart fires once even
                    // though the fill stays above 0.9 for several frames. The hearts array needs
                    // at least three entries.
                    if(hearts[pHeartBeatingNum].transform.localScale.x==0)
                    {
                        hearts[pHeartBeatingNum].transform.localScale = Vector3.one;
                        TallenorAudio.PlaySound("sound_effect/hospital_04_heart",false);
                        LeanTween.scale(hearts[pHeartBeatingNum], Vector3.one * 0.6f, 0.5f).setLoopPingPong().setRepeat(2);
                    }
                    
                 }yield return new WaitForEndOfFrame();
            }
            waveImg.fillAmount = 0;
            ++pHeartBeatingNum;
        }
        yield return new WaitForSeconds(0.5f);
        LeanTween.moveLocalX(heartBeatParentObj, -222, 1f).setEase(LeanTweenType.easeInBack);
    }

  
}
