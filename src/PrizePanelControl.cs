/*
 * Runs the medal award sequence: it shows a medal sprite chosen by rank, animates it onto a plate
 * panel, and then waits for the player to drag it to a target. `ShowMedal` sets up the sprite,
 * positions and drag callback, then starts `ShowMedalAnim`. At the end of its timeline,
 * `ShowMedalAnim` starts the looping hand hint. `Onpress`, fed by `medalDrag`'s press callback,
 * pauses the hint while the medal is held and resumes it on release. The shared `needGuide` flag
 * stays true from `ShowMedal` until the drag reaches the target, and only while it is true does a
 * release restart the hint.
 */
using System;
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using Game;
using ZenmeNia;

public class PrizePanelControl : GameView
{
    [SerializeField] GameObject mainPanel;
    [SerializeField] GameObject medalPanel;
    [SerializeField] GameObject mask;
    [SerializeField] GameObject centerPoint;
    [SerializeField] GameObject moveParent;
    [SerializeField] Image medalImage;
    [SerializeField] ShowDragMedalUIView medalDrag;
    [SerializeField] GameObject handTarget;
    [SerializeField] ParticleSystem medalEffect;
    [SerializeField] ParticleSystem fullScreenEffect;
    /// <summary>
    /// True from `ShowMedal` until the drag-to-target callback runs; it decides whether releasing
    /// the medal brings the hand hint back.
    /// </summary>
    bool needGuide = false;
    /// <summary>
    /// Handle of the running hint coroutine, so a press can stop exactly that instance.
    /// </summary>
    Coroutine handAnimCorou;

    protected override void Start()
    {
        base.Start();
        mainPanel.SetActive(false);
        handTarget.SetActive(false);
        // Wire the press callback once here, so every later press or release of the medal reaches
        // `Onpress`.
        medalDrag.OnPressCallBack = Onpress;
    }

    public void ShowMedal(int rankNum, Action Ondrag)
    {
        mainPanel.SetActive(true);
        fullScreenEffect.Play();
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15, false);
        // The sprite is looked up by rank, e.g. rank 2 loads "ico_champion_2" from Resources.
        string imageCircle = string.Format("ico_champion_{0}", rankNum);
        medalImage.sprite = Resources.Load<Sprite>(imageCircle);
        medalImage.SetNativeSize();
        Vector3 trans = centerPoint.transform.localPosition;
        trans.x = rankNum == 1 ? 0 : (rankNum == 2 ? -300 : 350);
        trans.y = (rankNum == 1) ? 150 : (rankNum == 2 ? 100 : 50);
        // ajust for ui
        trans.x = 0;
        trans.y = -25;
        centerPoint.transform.localPosition = trans;
        // Park the plate panel at local x -250; `ShowMedalAnim` slides it in to 30 and `HidePnael`
        // returns it to -250.
        medalPanel.transform.SetLocal_X(-250);
        // `medalDrag` clears this callback after firing it, so it runs once per `ShowMedal` call:
        // report the drop, slide the panel away and stop further hand hints.
        medalDrag.OnDrageToTarget = () =>
        {
            Ondrag();
            HidePnael();
            needGuide = false;
        };
        needGuide = true;
        StartCoroutine(ShowMedalAnim());
    }

    System.Collections.IEnumerator ShowMedalAnim()
    {
        // The medal cannot be pressed during the intro, so the hint cannot be interrupted before
        // it exists; raycasts come back on at the end.
        medalImage.transform.parent.GetComponent<Image>().raycastTarget = false;
        // The medal starts five times larger and shrinks to normal over 0.6 s, and the sparkle
        // effect starts only after that shrink completes.
        medalDrag.transform.localScale = Vector3.one * 5;
        LeanTween.scale(medalDrag.gameObject, Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutQuad).onComplete = () =>
        {
            medalEffect.Play();
        };
        // The timeline totals 2.9 s: a 1.8 s reveal, a 0.3 s panel slide, then a 0.8 s flight to
        // the plate.
        yield return new WaitForSeconds(1.8f);
        medalEffect.Stop();
        LeanTween.moveLocalX(medalPanel, 30, 0.3f);
        yield return new WaitForSeconds(0.3f);
        // Read the plate's world position only after the panel has finished sliding in, otherwise
        // the medal would fly to where the plate used to be.
        Vector3 pPlatePos = medalPanel.transform.GetChild(0).position;
        moveParent.transform.localPosition = medalImage.transform.parent.localPosition;
        // The medal is moved under `moveParent` so that tweening `moveParent` carries it to the
        // plate while the medal itself is scaled down to 0.3.
        medalImage.transform.parent.SetParent(moveParent.transform);
        LeanTween.move(moveParent, pPlatePos, 0.8f);
        LeanTween.scale(medalImage.transform.parent.gameObject, Vector3.one * 0.3f, 0.8f);
        yield return new WaitForSeconds(0.8f);
        mask.GetComponent<Image>().color = Color.clear;
        medalImage.transform.parent.GetComponent<Image>().raycastTarget = true;
        handAnimCorou = StartCoroutine(showHandAnim());
    }

    System.Collections.IEnumerator showHandAnim()
    {
        // The hint first appears 2 s after starting; each cycle then makes three 1.3 s passes (a
        // 0.8 s move plus a 0.5 s pause) from plate to center, then hides for 3 s, so one cycle
        // takes 6.9 s.
        yield return new WaitForSeconds(2);
        // The loop never ends by itself; only `Onpress` stops it.
        while (true)
        {
            handTarget.SetActive(true);
            for (int i = 0; i < 3; i++)
            {
                handTarget.transform.position = medalPanel.transform.GetChild(0).position;
                Vector3 targetpos = centerPoint.transform.position;
                LeanTween.move(handTarget, targetpos, 0.8f);
                yield return new WaitForSeconds(1.3f);
            }
            handTarget.SetActive(false);
            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Pressing stops and hides the hint at once; releasing restarts it from its 2 s delay, but
    /// only while the medal has not yet been delivered.
    /// </summary>
    void Onpress(bool press)
    {
        if (press)
        {
            if (handAnimCorou != null)
            {
                StopCoroutine(handAnimCorou);
                handAnimCorou = null;
            }
            handTarget.SetActive(false);
        }
        else
        {
            if (needGuide)
            {
                handAnimCorou = StartCoroutine(showHandAnim());
            }
        }
    }

    void HidePnael()
    {
        LeanTween.moveLocalX(medalPanel, -250, 0.3f);
    }
}
