/*
 * Plays the thermometer reading. Play snaps the object to (-47, -18), waits 0.2 s, raises it to y
 * 0 over 0.3 s and waits another 0.2 s. Then, 0.7 s after Play, it plays a sound and fills the
 * image from 0 to 1 over animTime with sine easing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

public class ThermometerAnim : MonoBehaviour , IDragItemAnim {
    [SerializeField]
    Image animIamge;
    [SerializeField]
    float animTime;

    [SerializeField]
    GameObject head;
    Canvas uiCamera;
    public void Play()
    {
        transform.localPosition = new Vector3(-47, -18, 0);
        StartCoroutine(playAnim());
        uiCamera = GetComponentInParent<Canvas>();
    }
    IEnumerator playAnim() {
        yield return new WaitForSeconds(0.2f);
        LeanTween.moveLocal(this.gameObject, new Vector3(-47, 0, 0), 0.3f);
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForSeconds(0.2f);
        TallenorAudio.PlaySound("sfx/hospital_03_thermometer");
        LeanTween.value(this.gameObject, (value) => {
            animIamge.fillAmount = value;
        }, 0, 1, animTime).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(animTime);
    }
}
