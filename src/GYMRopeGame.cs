/*
 * Runs the jump-rope minigame, where the rope animation sets the beat and the character jumps on
 * each turn unless a failure is pending. LaunchGame triggers the character's start. OnBuildGame
 * then freezes the rope and waits for the countdown and the optional how-to popup, and StartGame
 * unfreezes it and sets isGaming. While isGaming holds, Update watches the start of each rope
 * cycle and runs OnJump, or runs EndGame when willShowFail is set; EndGame plays the failure and
 * restarts play. TerminateGame runs OverGame, which stops the stored coroutines and returns the
 * character to idle.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;

public class GYMRopeGame : GYMBaseGame
{
    /// <summary>
    /// True while OnJump runs. It keeps Update from starting a second jump in the same few-frame
    /// window at the start of a rope cycle.
    /// </summary>
    private bool isJumping = false;

    //状态开始table
    public GameObject countDown;
    Coroutine startgame;
    Coroutine endgame;
    Coroutine onjump;

    public GYMRopeGame()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        type = GYMType.Rope;
    }

    public override void LaunchGame()
    {
        base.LaunchGame();
        charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
        charaterAnimator.SetTrigger("RopeStart");
        StartCoroutine(OnBuildGame());
    }

    public override void TerminateGame()
    {
        base.TerminateGame();
        StartCoroutine(OverGame());
    }

    private IEnumerator OnBuildGame()
    {
        countDown.SetActive(true);
        itemAnimator.gameObject.SetActive(true);
        // Speed 0 holds the rope still through the countdown and tip, until StartGame sets it back
        // to 1.
        itemAnimator.speed = 0;
        missCount = 0;
        willShowFail = false;
        // Cleared here because OverGame can stop OnJump during its wait, which leaves the flag
        // set.
        isJumping = false;

        gymData.isCanCreateGymBtn = false;
        // isGaming stays false until StartGame, so Update makes no jump checks during the
        // countdown and tip.
        isGaming = false;

        GymCountDownView tempTime = countDown.GetComponent<GymCountDownView>();
        yield return new WaitForSeconds(tempTime.totalTime);
        if (!gymData.skipTip)
        {
            TallenorMainController.ShowPopup("GymHowToPlayPopup", TabTale.IModalMaskType.NonMasked, Game.TallenorAudioID.None);
        }

        yield return StartCoroutine(WaitForTip());
        if (startgame != null)
        {
            StopCoroutine(startgame);
        }
        startgame = StartCoroutine(StartGame());

    }
    private IEnumerator StartGame()
    {
        if (itemAnimator==null)
        {
            yield break;
        }
        //开始table中的动画播放完成之后再开始播放下一个动画
        itemAnimator.speed = 1;
        itemAnimator.Play("skip_rope_start");
        isGaming = true;
        gymData.isCanCreateGymBtn = true;
        yield return new WaitForEndOfFrame();
    }
    private IEnumerator EndGame()
    {
        isGaming = false;
        gymData.isCanCreateGymBtn = false;
        charaterAnimator.SetTrigger("RopeFail");
        itemAnimator.SetTrigger("End");
        // The wait covers the fail animations. Play then restarts through StartGame, which replays
        // the rope start clip.
        yield return new WaitForSeconds(3.033f);
        missCount = 0;
        willShowFail = false;
        if (startgame != null)
        {
            StopCoroutine(startgame);
        }
        startgame = StartCoroutine(StartGame());
    }

    /**
     * 结束游戏
     * */
    public IEnumerator OverGame()
    {
        if (startgame != null)
        {
            StopCoroutine(startgame);
        }
        if (endgame != null)
        {
            StopCoroutine(endgame);
        }
        if (onjump != null)
        {
            StopCoroutine(onjump);
        }

        missCount = 0;
        willShowFail = false;
        gymData.isCanCreateGymBtn = false;
        isGaming = false;
        var asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        // Holds the switch to idle until the character leaves the gym_jump_trip state, so that
        // clip is not cut off.
        while (asi.IsName("gym_jump_trip"))
        {

            yield return new WaitForEndOfFrame();
            asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        }

        // Switching the Animator off and on restarts it from its default state before the rope
        // object is hidden.
        itemAnimator.enabled = false;
        itemAnimator.enabled = true;
        itemAnimator.gameObject.SetActive(false);

        charaterAnimator.Play("Idle");
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator OnJump()
    {
        isJumping = true;
        // Range(0, 3) gives 0, 1 or 2, so JumpBlend is 0, 0.5 or 1.0.
        int rdx = UnityEngine.Random.Range(0, 3);
        charaterAnimator.SetFloat("JumpBlend", rdx * 0.5f);

        TallenorAudio.PlaySound("narrations/player@gym_jump01_02_03");
        charaterAnimator.Play("gym_jump", 0, 0);

        //0.75 + 0.25s due to blend move
        yield return new WaitForSeconds(1.0f);
        // Cleared only after the full wait, so Update cannot start another jump until this one
        // finishes.
        isJumping = false;
    }

    void Update()
    {
        if (isGaming)
        {
            if (itemAnimator != null)
            {
                AnimatorStateInfo asi = itemAnimator.GetCurrentAnimatorStateInfo(0);
                {
                    if (asi.IsName("skip_rope_ing"))
                    {

                        // normalizedTime counts finished loops in its integer part, so Repeat
                        // keeps only the fraction. For example, 3.02 becomes 0.02, which is below
                        // 0.04, so the first 4% of every cycle is the decision window.
                        float normalizedTime = Mathf.Repeat(asi.normalizedTime, 1.0f);

                        if (normalizedTime < 4.0f / 100.0f)
                        {
                            if (!isJumping)
                            {
                                // A pending failure takes the place of the jump on this beat. The
                                // other coroutines are stopped first, so only EndGame drives the
                                // animators.
                                if (willShowFail)
                                {
                                    Debug.LogError("fail end game");
                                    if (endgame != null)
                                    {
                                        StopCoroutine(endgame);
                                    }
                                    if (startgame != null)
                                    {
                                        StopCoroutine(startgame);
                                    }
                                    if (onjump != null)
                                    {
                                        StopCoroutine(onjump);
                                    }

                                    endgame = StartCoroutine(EndGame());
                                }
                                else
                                {
                                    Debug.LogError("OnJump");
                                    if (endgame != null)
                                    {
                                        StopCoroutine(endgame);
                                    }
                                    if (startgame != null)
                                    {
                                        StopCoroutine(startgame);
                                    }
                                    if (onjump != null)
                                    {
                                        StopCoroutine(onjump);
                                    }

                                    onjump = StartCoroutine(OnJump());
                                }
                            }
                        }
                    }

                }
            }

        }
    }
}
