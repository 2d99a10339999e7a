/*
 * Runs a variant balance round that, like the basic balance game, feeds the character animator and
 * a camera animator from one PlayBalance loop. Here the loop randomly alternates between two
 * balance poses and plays a short transition clip whenever the pose changes. gymMissSignal counts
 * misses while isGaming is true, and a third miss sets willShowFail. Update then stops the loop,
 * sets BalanceFailed and runs EndGame. EndGame waits for the failed state, plays the fall sound
 * after a delay and restarts PlayBalance, which resets the counters. TerminateGame runs OverGame
 * to stop the loop and set BalanceEnd.
 */
using System.Collections;
using TabTale;
using UnityEngine;

public class GymBalanceGameMiddle : GameView {
    protected bool willShowFail;
    protected int missCount;

    [Inject]
    public GymData gymData { set; get; }

    [Inject]
    public SoundManager soundManager { set; get; }


    [HideInInspector]
    public Animator charaterAnimator;

    [SerializeField]
    private Animator CameraRootAnimtor;

    /// <summary>
    /// False from a failure until PlayBalance reaches StartGame again, so misses during the fall
    /// and the restart are ignored.
    /// </summary>
    private bool isGaming;

    private Coroutine balanceCoroutine;
    private Coroutine endCoroutine;
    /// <summary>
    /// Set true by PlayBalance after its start clip and cleared by Update or OverGame; Update uses
    /// it so one failure starts EndGame once.
    /// </summary>
    private bool isBalancing;


    /// <summary>
    /// The miss listener is attached and detached with the view's own listeners.
    /// </summary>
    protected override void AddListeners() {
        base.AddListeners();
        gymData.gymMissSignal.AddListener(OnMissHandler);
    }

    protected override void RemoveListeners() {
        base.RemoveListeners();
        gymData.gymMissSignal.RemoveListener(OnMissHandler);
    }

    public void LaunchGame() {
        StartCoroutine(OnBuildGame());
    }

    public void TerminateGame() {
        StartCoroutine(OverGame());
    }

    private IEnumerator OnBuildGame()
    {
        yield return new WaitForEndOfFrame();

        charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;

        // StartGame runs here and again from PlayBalance; both runs only reset missCount and
        // re-enable play.
        balanceCoroutine = StartCoroutine(PlayBalance());

        StartCoroutine(StartGame());

    }

    IEnumerator StartGame() {
        missCount = 0;
        isGaming = true;
        gymData.isCanCreateGymBtn = true;
        yield return new WaitForEndOfFrame();
    }

    IEnumerator EndGame() {
        isGaming = false;
        gymData.isCanCreateGymBtn = false;

        // The state is checked every frame until the character is in gym_ballance_01_failed.
        var asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        while (!asi.IsName("gym_ballance_01_failed")) {
            yield return new WaitForEndOfFrame();
            asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        }
        // The fall sound starts 0.6 s into the failed state, and the loop restarts 3.833 s after
        // that.
        yield return new WaitForSeconds(0.6f);
        ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_ballance_01_fall", false);
        yield return new WaitForSeconds(3.833f);

        charaterAnimator.SetBool("BalanceFailed", false);
        CameraRootAnimtor.SetBool("BalanceFailed", false);
        balanceCoroutine = StartCoroutine(PlayBalance());
    }

    private IEnumerator OverGame() {
        StopCoroutine(StartGame());
        if (endCoroutine != null) StopCoroutine(endCoroutine);

        gymData.isCanCreateGymBtn = false;

        isGaming = false;
        isBalancing = false;
        StopCoroutine(balanceCoroutine);
        charaterAnimator.SetBool("BalanceEnd", true);
        CameraRootAnimtor.SetBool("BalanceEnd", true);

        yield return new WaitForEndOfFrame();
        charaterAnimator = null;
        // The character animator is cleared, so this view must be launched again before use; the
        // camera animator is the view's own and stays for the next launch.
    }

    /// <summary>
    /// Polls the character state each frame until it is gym_ballance_01_end, then plays the end
    /// sound once.
    /// </summary>
    IEnumerator PlayEndAnimator() {
        var asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        while (!asi.IsName("gym_ballance_01_end")) {
            yield return new WaitForEndOfFrame();
            asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
        }
        ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_ballance_01_end", false);

    }


    void OnMissHandler() {
        if (!isGaming) return;
        missCount++;
        // Example: three signals during play give missCount 3, and the third sets willShowFail.
        if (missCount >= 3) {
            willShowFail = true;
        }
    }


    void Update() {
        if (isGaming && willShowFail) {
            if (isBalancing) {
                isBalancing = false;
                // The loop is stopped directly, so a failure cuts the current pose short instead
                // of waiting for its clip to finish.
                StopCoroutine(balanceCoroutine);
                charaterAnimator.SetBool("BalanceFailed", true);
                CameraRootAnimtor.SetBool("BalanceFailed", true);
                endCoroutine = StartCoroutine(EndGame());
            }
        }
    }

    private IEnumerator PlayBalance() {
        charaterAnimator.Play("gym_ballance_01_start", 0, 0);
        CameraRootAnimtor.Play("gym_ballance_01_start", 0, 0);
        // The 0.933 s start clip plays before the loop begins, and isBalancing stays false until
        // it ends.
        yield return new WaitForSeconds(0.933f);

        isBalancing = true;
        missCount = 0;
        willShowFail = false;
        StartCoroutine(StartGame());

        // -1 matches neither pose, so the first pick plays no transition clip.
        int lastIndex = -1;

        while (isBalancing) {
            // The integer form of Random.Range excludes the upper bound, so each pick is 1 or 2.
            int randomIndex = UnityEngine.Random.Range(1, 3);
            switch (randomIndex)
            {
                case 1:
                    // Example sequence 1, 2, 2, 1: pose 1 for 1.767 s, then loop_shake for 0.233 s
                    // and pose 2 for 2.467 s, then pose 2 again with no transition, then
                    // shake_loop for 0.933 s before pose 1.
                    if (lastIndex == 2)
                    {
                        charaterAnimator.Play("gym_ballance_01_shake_loop", 0, 0);
                        CameraRootAnimtor.Play("gym_ballance_01_shake_loop", 0, 0);
                        yield return new WaitForSeconds(0.933f);
                    }
                    lastIndex = 1;
                    charaterAnimator.Play("gym_ballance_01_loop", 0, 0);
                    CameraRootAnimtor.Play("gym_ballance_01_loop", 0, 0);
                    ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_ballance_01_loop01", false);
                    yield return new WaitForSeconds(1.767f);                    
                    break;

                case 2:
                    if (lastIndex == 1)
                    {
                        charaterAnimator.Play("gym_ballance_01_loop_shake", 0, 0);
                        CameraRootAnimtor.Play("gym_ballance_01_loop_shake", 0, 0);
                        yield return new WaitForSeconds(0.233f);
                    }
                    lastIndex = 2;
                    charaterAnimator.Play("gym_ballance_02_loop", 0, 0);
                    CameraRootAnimtor.Play("gym_ballance_02_loop", 0, 0);
                    ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_ballance_01_loop02", false);
                    yield return new WaitForSeconds(2.467f);
                    break;

            }


        }

    }
}
