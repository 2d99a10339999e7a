/*
 * Runs the dumbbell round on top of GYMBaseGame, driving the character animator and the item
 * animator mostly in step with the same parameter changes. LaunchGame shows the countdown and the
 * enter animation, optionally shows a how-to popup, then starts the round through StartGame.
 * Failure is handled by a chain: Update sees the inherited willShowFail flag and, gated by isEnd,
 * starts EndGame. EndGame sets the fail parameters and hands over to CheckEnd, which restarts the
 * round once the item animator reaches an end state. TerminateGame runs OverGame, which stops
 * stored coroutines, plays the end animation and returns the character to Idle.
 */
using System.Collections;
using UnityEngine;

public class GYMWeightGame : GYMBaseGame
{

    public GameObject countDown;
    /// <summary>
    /// startgame holds the running StartGame so that OverGame, CheckEnd, Update and a relaunch can
    /// stop it before starting another.
    /// </summary>
    private Coroutine startgame, endgame;

    /// <summary>
    /// Gate that lets Update start EndGame once per failure; Update sets it false on detection and
    /// only StartGame sets it back to true.
    /// </summary>
    private bool isEnd = true;

    // Use this for initialization
    protected override void Awake() {
        base.Awake();
        // The type tag is set after base.Awake, so base initialisation runs before it is assigned.
        type = GYMType.Weight;
    }


    public override void LaunchGame() {
        base.LaunchGame();
        StartCoroutine(OnBuildGame());
    }

    public override void TerminateGame() {
        base.TerminateGame();
        StartCoroutine(OverGame());
    }

    IEnumerator OnBuildGame() {
        //倒计时
        countDown.SetActive(true);
        // Only totalTime is read here; activating the object makes the countdown view run its own
        // sequence from OnEnable.
        GymCountDownView tempTime = countDown.GetComponent<GymCountDownView>();

        //停在第一张图片的姿势
        charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
        itemAnimator.gameObject.SetActive(true);
        itemAnimator.speed = charaterAnimator.speed = 1f;
        charaterAnimator.Play("dumbbell_enter");
        itemAnimator.Play("dumbbell_enter");
        ZenmeNia.TallenorAudio.PlaySound("narrations/player@gym_dumbbell_start",false);

        //播放人物动画
        charaterAnimator.SetInteger("Auto", 2);
        itemAnimator.SetInteger("Auto", 2);

        // The enter animation plays during the countdown, and the coroutine resumes when the
        // countdown's full length has passed.
        yield return new WaitForSeconds(tempTime.totalTime);
        if (!gymData.skipTip)
        {
            ZenmeNia.TallenorMainController.ShowPopup("GymHowToPlayPopup", TabTale.IModalMaskType.NonMasked, Game.TallenorAudioID.None);
        }
        // Resumes only when WaitForTip finishes, whether or not the popup was shown.
        yield return StartCoroutine(WaitForTip());

        //开始游戏
        //停在指定图片的姿势
        charaterAnimator.Play("dumbbell_begin_01", 0, 0);
        itemAnimator.Play("dumbbell_begin_01", 0, 0);

        charaterAnimator.SetBool("DumbbellEnd", false);
        itemAnimator.SetBool("DumbbellEnd", false);

        // Stopping any earlier StartGame first keeps a single stored StartGame running.
        if (startgame != null) StopCoroutine(startgame);
        startgame = StartCoroutine(StartGame());

    }

    /// <summary>
    /// Resets the round: clears misses and the fail flag, re-arms isEnd for Update and allows gym
    /// buttons to be created again.
    /// </summary>
    IEnumerator StartGame() {
        isGaming = true;
        isEnd = true;
        willShowFail = false;
        missCount = 0;
        gymData.isCanCreateGymBtn = true;

        charaterAnimator.SetBool("DumbChange", true);
        itemAnimator.SetBool("DumbChange", true);
        charaterAnimator.SetBool("DumbFail", false);
        itemAnimator.SetBool("DumbFail", false);

        yield return new WaitForSeconds(0.7f);
    }


    IEnumerator EndGame() {
        isGaming = false;
        gymData.isCanCreateGymBtn = false;
        charaterAnimator.SetBool("DumbChange", false);
        itemAnimator.SetBool("DumbChange", false);
        charaterAnimator.SetBool("DumbFail", true);
        itemAnimator.SetBool("DumbFail", true);

        // One frame passes so the animators can take the new fail parameters before CheckEnd
        // starts polling.
        yield return new WaitForEndOfFrame();
        StartCoroutine(CheckEnd());

    }

    public IEnumerator OverGame() {
        if (startgame != null) StopCoroutine(startgame);
        if (endgame != null) StopCoroutine(endgame);
        isGaming = false;
        gymData.isCanCreateGymBtn = false;
        willShowFail = false;
        missCount = 0;
        charaterAnimator.SetBool("DumbChange", false);
        itemAnimator.SetBool("DumbChange", false);

        charaterAnimator.SetBool("DumbFail", false);
        itemAnimator.SetBool("DumbFail", false);

        charaterAnimator.SetBool("DumbbellEnd", true);
        itemAnimator.SetBool("DumbbellEnd", true);
        charaterAnimator.SetInteger("Auto", 0);
        itemAnimator.SetInteger("Auto", 0);
        // Indexing [0] needs at least one clip playing on layer 0; the loop below then waits until
        // the character has left the state with that clip's name.
        string curClipName = charaterAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        Debug.LogError(curClipName);
        while (charaterAnimator.GetCurrentAnimatorStateInfo(0).IsName(curClipName)) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        itemAnimator.speed = charaterAnimator.speed = 1f;
        // Both checks run after the state change, and the second sees the state after the first
        // wait, so a gym_dumbbell_end state waits 1.667 s before dumbbell_over is tested.
        if(charaterAnimator.GetCurrentAnimatorStateInfo(0).IsName("gym_dumbbell_end"))
            yield return new WaitForSeconds(1.667f);
        if (charaterAnimator.GetCurrentAnimatorStateInfo(0).IsName("dumbbell_over"))
            yield return new WaitForSeconds(0.4f);
        // The item is hidden and the character is forced to Idle whichever end state was reached.
        itemAnimator.gameObject.SetActive(false);
        charaterAnimator.Play("Idle");
    }


    /// <summary>
    /// Polls the item animator each frame while willShowFail is true. On either end state it stops
    /// both stored coroutines and starts StartGame, which clears willShowFail. If the flag is
    /// cleared first, the loop exits without a restart.
    /// </summary>
    IEnumerator CheckEnd() {
        while (willShowFail) {
            AnimatorStateInfo asi = itemAnimator.GetCurrentAnimatorStateInfo(0);
            if (asi.IsName("dumbbell_end_01") || asi.IsName("dumbbell_end_02")) {
                if (startgame != null) StopCoroutine(startgame);
                if (endgame != null) StopCoroutine(endgame);
                StartCoroutine(StartGame());
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void Update() {
        // isEnd is cleared at once, so a fail flag that stays true starts EndGame only on the
        // first frame it is seen.
        if (willShowFail && isEnd) {
            isEnd = false;
            if (endgame != null) StopCoroutine(endgame);
            if (startgame != null) StopCoroutine(startgame);
            StartCoroutine(EndGame());
        }
    }


}
