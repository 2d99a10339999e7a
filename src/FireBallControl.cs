/*
 * A button that moves a fireball one step along fireBallPos per click, tweening it for 5 s and
 * growing its scale by 0.4 per step. The first step also slides the shadow away and fades it out.
 * After the last point, the fireball and shadow restart below the first point, rise to it over 1 s
 * as the shadow fades back in, and the index resets. isMoveing blocks presses and clicks during a
 * flight, and the fireball's bobbing range is then rebuilt around where it stopped.
 */
using System.Collections;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class FireBallControl : TallenorUINormalButton
{
    [SerializeField]
    private TallenorTweenPosition Fireball;
    [SerializeField]
    private TallenorTweenPosition Shadow;
    Image shadowImage;
    Vector3[] fireBallPos = new Vector3[] {
        new Vector3(239.6f, -317.3f, 0),
        new Vector3(517f, 24f, 0),
        new Vector3(815f, 499f, 0)
    };

    Vector3 shadowHidePos = new Vector3(164, -84, 0);
    Vector3 shadowShowPos = new Vector3(178, -354.7f);

    bool isMoveing;
    int posIndex;

    /// <summary>
    /// Press handling from the base class is skipped while the fireball is flying.
    /// </summary>
    protected override void OnButtonPress(bool press)
    {
        if(isMoveing)
        {
            return;
        }
        base.OnButtonPress(press);
    }

    protected override void Start()
    {
        base.Start();
        isMoveing = false;
        posIndex = 0;
        shadowImage = Shadow.gameObject.GetComponent<Image>();
    }

    protected override void OnClick()
    {
        if(isMoveing)
        {
            return;
        }
        StartCoroutine(FireballMove());
    }

    IEnumerator FireballMove()
    {
        isMoveing = true;
        // Tapping and both TallenorTweenPosition components are off during the flight. They come back
        // on at the end with a new range.
        Fireball.gameObject.GetComponent<Image>().raycastTarget = false;
        Fireball.enabled = false;
        Shadow.enabled = false;

        // posIndex stays between 0 and Length-2, so the next index always exists; from 0 it
        // targets point 1 at scale 1.4, from 1 point 2 at scale 1.8.
        var endpos = fireBallPos[posIndex + 1];
        LeanTween.moveLocal(Fireball.gameObject, endpos, 5f);
        LeanTween.scale(Fireball.gameObject, Vector3.one * (1 + (posIndex + 1) * 0.4f), 5f);
        if(posIndex == 0)
        {
            LeanTween.moveLocal(Shadow.gameObject, shadowHidePos, 5f);
            LeanTween.alpha(shadowImage.GetComponent<RectTransform>(), 0f, 5f);
        }
        yield return new WaitForSeconds(5f);
        posIndex = posIndex + 1;

        // With three points, the second flight leaves posIndex at 2, which triggers the return to
        // the start.
        if (posIndex >= fireBallPos.Length -1)
        {
            Fireball.transform.localScale = Vector3.one;
            // Both start at the first point's x, 500 units down, so they rise straight up into
            // place.
            Fireball.transform.localPosition = new Vector3(239.6f, -500f, 0);
            Shadow.transform.localPosition = new Vector3(239.6f, -500f, 0);
            endpos = fireBallPos[0];
            LeanTween.moveLocal(Fireball.gameObject, endpos, 1f);
            LeanTween.moveLocal(Shadow.gameObject, shadowShowPos, 1f);
            LeanTween.alpha(shadowImage.GetComponent<RectTransform>(), 1f, 1f);
            yield return new WaitForSeconds(1);
            posIndex = 0;
        }

        // The range is taken from the final tweened position, so the re-enabled tween bobs 38
        // units above the new stop point.
        Fireball.positionRange.From = Fireball.transform.localPosition;
        Fireball.positionRange.To = Fireball.transform.localPosition + Vector3.up * 38;
        Fireball.enabled = true;
        Shadow.enabled = true;
        Fireball.gameObject.GetComponent<Image>().raycastTarget = true;
        isMoveing = false;

    }
}
