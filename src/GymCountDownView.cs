/*
 * Plays a 3-2-1-go countdown on this object's Image each time the object is enabled, then disables
 * the object. Each step sets a sprite and its native size, plays a sound, tweens the scale up to 2
 * and back to 1, and waits. The games that use it only read totalTime and wait that long after
 * activating it, so they resume about when it hides.
 */
using System.Collections;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GymCountDownView : GameView {

    public Sprite[] countDownSprites;

    private Coroutine countDownCoroutine;
    /// <summary>
    /// The sequence waits eight times for totalTime/8, so it lasts totalTime; with 3.2 each wait is
    /// 0.4 s.
    /// </summary>
    public float totalTime = 3.2f;

    [Inject]
    public SoundManager soundManager { get; set; }


    /// <summary>
    /// Starts a new run on each activation, so re-enabling the object replays the countdown from
    /// the start.
    /// </summary>
    void OnEnable() {
        countDownCoroutine = StartCoroutine(StartCountDown());
    }

    protected override void OnUnRegister() {
        if (countDownCoroutine != null)
            StopCoroutine(countDownCoroutine);
        base.OnUnRegister();
    }

    IEnumerator StartCountDown() {
        var time = totalTime/8;

        // Resetting the scale means a run that restarts after being interrupted begins at normal
        // size.
        transform.localScale = Vector3.one;

        //3
        GetComponent<Image>().sprite = countDownSprites[2];
        GetComponent<Image>().SetNativeSize();
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 2, time);
        ZenmeNia.TallenorAudio.PlaySound("sfx/gym_07_321",false);
        yield return new WaitForSeconds(time);
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1, time);
        yield return new WaitForSeconds(time);

        //2
        GetComponent<Image>().sprite = countDownSprites[1];
        GetComponent<Image>().SetNativeSize();
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 2, time);
        ZenmeNia.TallenorAudio.PlaySound("sfx/gym_07_321",false);
        yield return new WaitForSeconds(time);
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1, time);
        yield return new WaitForSeconds(time);

        //1
        GetComponent<Image>().sprite = countDownSprites[0];
        GetComponent<Image>().SetNativeSize();
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 2, time);
        ZenmeNia.TallenorAudio.PlaySound("sfx/gym_07_321",false);
        yield return new WaitForSeconds(time);
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1, time);
        yield return new WaitForSeconds(time);

        //读取文字
        ZenmeNia.TallenorSprite.SetSprite(GetComponent<Image>(), ZenmeNia.GameLocalization.Get("texture_gym_go"), true);
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 2, time);
        ZenmeNia.TallenorAudio.PlaySound("sfx/gym_08_go",false);
        yield return new WaitForSeconds(time);
        LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1, time);

        //等吧
        yield return new WaitForSeconds(time);

        gameObject.SetActive(false);

    }
}
