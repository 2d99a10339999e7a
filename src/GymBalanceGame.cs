/*
 * Runs the balance round: after a one-frame wait, LaunchGame takes the character animator from
 * gymData and starts the PlayBalance loop, which keeps replaying the balance pose on the character
 * and camera animators. Misses arrive through gymMissSignal, and three misses while playing set
 * willShowFail. Update then stops the loop, sets BalanceFailed and runs EndGame, which waits for
 * the failed state, plays the fall sound and restarts PlayBalance. isGaming gates miss counting
 * and failure, and isBalancing ensures one failure is handled per loop run. TerminateGame runs
 * OverGame, which stops the loop, sets BalanceEnd and releases the character animator.
 */
using System.Collections;
using TabTale;
using UnityEngine;

public class GymBalanceGame:GameView
{
	protected bool willShowFail;
	protected int missCount;

	[Inject]
	public GymData gymData{ set; get; }

	[Inject]
	public SoundManager soundManager{ set; get; }


	[HideInInspector]
	public Animator charaterAnimator;

	[SerializeField]
	private Animator CameraRootAnimtor;

	/// <summary>
	/// Gates OnMissHandler and Update; it is false from a failure until PlayBalance re-enters
	/// StartGame.
	/// </summary>
	private bool isGaming;

	private Coroutine balanceCoroutine;
	private Coroutine endGameCoroutine;
	/// <summary>
	/// Shared between PlayBalance and Update: true only while the loop body runs, and Update clears
	/// it to stop the loop.
	/// </summary>
	private bool isBalancing;
	

	protected override void AddListeners()
	{
		base.AddListeners();
		gymData.gymMissSignal.AddListener(OnMissHandler);
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		gymData.gymMissSignal.RemoveListener(OnMissHandler);
	}

	public void LaunchGame()
	{
		StartCoroutine(OnBuildGame());
	}

	public void TerminateGame()
	{
		StartCoroutine(OverGame());
	}

	private IEnumerator OnBuildGame()
	{
		// The character animator is read from gymData one frame after launch.
		yield return new WaitForEndOfFrame();

		charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
   
        balanceCoroutine = StartCoroutine(PlayBalance());

        StartCoroutine(StartGame());
	}

	IEnumerator StartGame()
	{
		missCount = 0;
		isGaming = true;
		gymData.isCanCreateGymBtn = true;
		yield return new WaitForEndOfFrame();
	}

	IEnumerator EndGame()
	{
		isGaming = false;
		gymData.isCanCreateGymBtn = false;

		// The state is checked every frame, and nothing continues until the character reaches
		// gym_balance_failed.
		var asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		while (!asi.IsName("gym_balance_failed"))
		{
			yield return new WaitForEndOfFrame();
			asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		}
        ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_ballance_fall",false);
		yield return new WaitForSeconds(2.3f);

		charaterAnimator.SetBool("BalanceFailed", false);
		CameraRootAnimtor.SetBool("BalanceFailed",false);
		// The restarted loop resets missCount and willShowFail itself before it lets misses count
		// again.
		balanceCoroutine = StartCoroutine(PlayBalance());
	}

	private IEnumerator OverGame()
	{
		StopCoroutine(StartGame());
		if (endGameCoroutine != null) StopCoroutine(endGameCoroutine);

		gymData.isCanCreateGymBtn = false;

		isGaming = false;
		isBalancing = false;
		StopCoroutine(balanceCoroutine);
		charaterAnimator.SetBool("BalanceEnd", true);
		CameraRootAnimtor.SetBool("BalanceEnd",true);

		yield return new WaitForEndOfFrame();
		// Releasing the animator one frame after BalanceEnd is set means a new launch must fetch
		// it again.
		charaterAnimator = null;
	}


	void OnMissHandler()
	{
		if (!isGaming) return;
		missCount++;
		// Example: three signals during play give missCount 1, 2, 3, and the third sets
		// willShowFail.
		if (missCount >= 3)
		{
			willShowFail = true;
		}
	}


	void Update()
	{
		if (isGaming && willShowFail)
		{
			if (isBalancing)
			{
				// Cleared before anything else, so the failure branch runs only once until
				// PlayBalance sets it true again.
				isBalancing = false;
				StopCoroutine(balanceCoroutine);
				charaterAnimator.SetBool("BalanceFailed", true);
				CameraRootAnimtor.SetBool("BalanceFailed",true);
				endGameCoroutine = StartCoroutine(EndGame());
            }
		}
	}

	private IEnumerator PlayBalance()
	{
		charaterAnimator.Play("gym_balance_start", 0, 0);
		CameraRootAnimtor.Play("gym_ballance_start",0,0);
		// During the 0.334 s start clip, isBalancing is still false, so a failure cannot interrupt
		// the start.
		yield return new WaitForSeconds(0.334f);

		isBalancing = true;
		missCount = 0;
		willShowFail = false;
		StartCoroutine(StartGame());

		// Each pass replays the loop clip and sound every 4 s; Update ends the loop by stopping
		// the coroutine, not by waiting for the condition.
		while (isBalancing)
		{
			charaterAnimator.Play("gym_balance_loop", 0,0);
			CameraRootAnimtor.Play("gym_ballance_loop",0,0);
            ZenmeNia.TallenorAudio.PlaySound("voice/player@gym_ballance_loop", false);
            yield return new WaitForSeconds(4f);
		}

	}
}
