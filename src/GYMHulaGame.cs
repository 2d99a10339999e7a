/*
 * Runs the hula-hoop minigame on two animators: itemAnimator for the hoop and charaterAnimator for
 * the character. LaunchGame starts OnBuildGame, which waits out the countdown and the optional
 * how-to popup, then starts StartGame and Loop. Loop keeps replaying a random hoop variant while
 * isGaming holds. Update starts EndGame when the shared willShowFail flag is set, and EndGame
 * plays the end clip and then restarts both coroutines. TerminateGame runs OverGame, which stops
 * all three stored coroutines and plays the closing clips.
 */
using System;
using UnityEngine;
using System.Collections;
using ZenmeNia;

public class GYMHulaGame : GYMBaseGame
{
    /// <summary>
    /// Latch that lets Update start EndGame only once per failure. Update clears it, EndGame sets
    /// it back after its wait, and OverGame clears it so no fail round begins after termination.
    /// </summary>
    private bool isEnd = true;
    //状态开始table
    public GameObject countDown;
    /// <summary>
    /// Handles of running coroutines, kept so each can be stopped before it is started again and no
    /// two copies run at once.
    /// </summary>
    Coroutine startgame;
    Coroutine endgame;
    Coroutine loopgame;

    public GYMHulaGame()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        type = GYMType.Hula;
    }

    public override void LaunchGame()
    {
        base.LaunchGame();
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
        GymCountDownView tempTime = countDown.GetComponent<GymCountDownView>();
        isEnd = true;
        // The character animator is fetched only here, so Loop and OverGame rely on OnBuildGame
        // having run first.
        charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
        itemAnimator.gameObject.SetActive(true);

        itemAnimator.Play("gym_hula_hoop_ready", 0, 0);
        charaterAnimator.Play("gym_hula_hoop_ready",0, 0);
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
        // Loop is started after StartGame because StartGame sets isGaming before its first yield.
        // Started earlier, Loop's while test would fail and it would exit at once.
        loopgame = StartCoroutine(Loop());
    }

    private IEnumerator Loop()
    {
        while (isGaming)
        {
            if (itemAnimator==null)
            {
                yield break;
            }
            var asi = itemAnimator.GetCurrentAnimatorStateInfo(0);
            if (asi.IsName("gym_hula_hoop_ing"))
            {
                // Range(0, 3) on ints yields 0, 1 or 2, so the blend is 0, 0.5 or 1.0, and both
                // animators get the same variant.
                int rdx = UnityEngine.Random.Range(0, 3);
                charaterAnimator.SetFloat("HulaBlend", rdx * 0.5f);
                charaterAnimator.Play("gym_hula_hoop", 0, 0);

                itemAnimator.SetFloat("HulaBlend", rdx * 0.5f);
                itemAnimator.Play("gym_hula_hoop", 0, 0);

                TallenorAudio.PlaySound("narrations/player@gym_hula_hoop_03_loop");
                // After a replay it waits for the clip to run. A new replay happens only once the
                // hoop animator is back in gym_hula_hoop_ing; until then it polls each frame.
                yield return new WaitForSeconds(3.5f);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    private IEnumerator StartGame()
    {
        itemAnimator.Play("gym_hula_hoop_start", 0, 0);

        charaterAnimator.Play("gym_hula_hoop_start",0, 0);
        gymData.isCanCreateGymBtn = true;
        isGaming = true;

        yield return new WaitForSeconds(1.3f);
    }
    private IEnumerator EndGame()
    {
        isGaming = false;
        gymData.isCanCreateGymBtn = false;
        itemAnimator.Play("gym_hula_hoop_end", 0, 0);

        charaterAnimator.Play("gym_hula_hoop_end",0, 0);
        //连续失败时动画等待
        yield return new WaitForSeconds(2f);
        // Cleared after the wait, so a fail flag raised during the end clip is dropped before play
        // resumes.
        missCount = 0;
        willShowFail = false;
        isEnd = true;
        if (startgame != null)
        {
            StopCoroutine(startgame);
        }
        startgame = StartCoroutine(StartGame());
        if (loopgame != null)
        {
            StopCoroutine(loopgame);
        }
        loopgame = StartCoroutine(Loop());
    }
    //结束游戏时
    public IEnumerator OverGame()
    {
        if (endgame != null)
        {
            StopCoroutine(endgame);
        }
        if (startgame != null)
        {
            StopCoroutine(startgame);
        }
        if (loopgame != null)
        {
            StopCoroutine(loopgame);
        }
        missCount = 0;
        isEnd = false;
        willShowFail = false;
        gymData.isCanCreateGymBtn = false;
        isGaming = false;
        // Waits for a fail end clip to leave its state, so the over clip does not cut it off.
        var asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        while (asi.IsName("gym_hula_hoop_end"))
        {
            yield return new WaitForEndOfFrame();
            asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        }
        itemAnimator.Play("gym_hula_hoop_over", 0, 0);
        charaterAnimator.Play("gym_hula_hoop_over", 0, 0);
        TallenorAudio.PlaySound("narrations/player@gym_hula_hoop_02_end");
        yield return new WaitForSeconds(2.267f);
        // Switching the Animator off and on restarts it from its default state before the hoop
        // object is hidden.
        itemAnimator.enabled = false;
        itemAnimator.enabled = true;

        charaterAnimator.Play("Idle");
        itemAnimator.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (willShowFail && isEnd)
        {
            isEnd = false;
            if (endgame != null)
            {
                StopCoroutine(endgame);
            }
            endgame = StartCoroutine(EndGame());
        }
    }
}
